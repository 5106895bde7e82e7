/*
 * Menu entries of the compare popup, from Compare to Goalscorers.
 */
namespace GALBERIX.Core
{
    public enum ComparePopupMenuItem
    {
        Compare,
        Club,
        Squad,
        League,
        Matchday,
        Goalscorers
    }
}
