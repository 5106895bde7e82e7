/*
 * How scoring classifies each aligned step of an attempt.
 */
namespace GALBERIX.Core.Scoring {
    public enum OpKind {
        Correct,
        Full,
        Half,
        Omitted,
        Extra,
    }
}
