/*
 * Describes one aligned operation between original and typed text, plus an option for
 * case-sensitive alignment.
 */
namespace GALBERIX.Core.Scoring
{
    /// One aligned operation.
    public sealed class DiffOp
    {
        public OpKind Kind;
        public string Original;
        public string Typed;
        public string Reason;

        /// <summary>
        /// Builds a relabelled copy with the same texts; this instance keeps its own kind and
        /// reason.
        /// </summary>
        public DiffOp With(OpKind kind, string reason)
        {
            return new DiffOp()
            {
                Kind = kind,
                Original = Original,
                Typed = Typed,
                Reason = reason,
            };
        }
    }

    public sealed class AlignOptions
    {
        public bool CaseSensitive;
    }
}
