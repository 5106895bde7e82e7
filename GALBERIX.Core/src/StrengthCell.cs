/*
 * A table cell carrying a strength value and a ForPlayer flag that defaults to true.
 */
namespace GALBERIX.Core
{
    public class StrengthCell : TableCell
    {
        public decimal Strength { get; set; }
        public bool ForPlayer { get; set; }
        public StrengthCell(decimal strength, bool forPlayer = true)
        {
            Strength = strength;
            ForPlayer = forPlayer;
        }
    }
}
