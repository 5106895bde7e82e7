/*
 * Outcomes a game stage reports for one input.
 */
namespace GALBERIX.Core.Games {
    public enum StageEvent {
        Ignored,
        Ok,
        Wrong,
        Bad,
        Stay,
        Finished,
    }
}
