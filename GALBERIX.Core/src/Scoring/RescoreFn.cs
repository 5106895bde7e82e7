/*
 * Rescoring hook that turns a RawAttempt into a FormulaResult.
 */
using GALBERIX.Core.Models;

namespace GALBERIX.Core.Scoring {
    public delegate FormulaResult RescoreFn(RawAttempt raw);
}
