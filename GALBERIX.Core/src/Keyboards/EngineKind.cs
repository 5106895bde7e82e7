/*
 * Which input engine a keyboard layout uses.
 */
namespace GALBERIX.Core.Keyboards {
    public enum EngineKind {
        Native,
        Map,
        Buffer,
    }
}
