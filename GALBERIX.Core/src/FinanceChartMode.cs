/*
 * Which series the finance chart shows, with None for no selection.
 */
namespace GALBERIX.Core
{
    public enum FinanceChartMode
    {
        None,
        Balance,
        Income,
        Outcome
    }
}
