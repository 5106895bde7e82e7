/*
 * A text cell holding a player name and an end date; its Text is not set here.
 */
using System;

namespace GALBERIX.Core
{
    public class TextTimerCell : TextCell
    {
        public DateTime EndDate { get; set; }
        public string PlayerName { get; set; }

        public TextTimerCell(string playerName, DateTime endDate)
        {
            PlayerName = playerName;
            EndDate = endDate;
        }
    }
}
