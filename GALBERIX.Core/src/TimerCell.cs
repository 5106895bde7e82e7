/*
 * A centered text cell holding an end date, given either directly or as a string converted by
 * ParseToDate.
 */
using System;

namespace GALBERIX.Core
{
    public class TimerCell : TextCell
    {
        public DateTime EndDate { get; set; }

        public TimerCell(string endDate)
            : this(endDate.ParseToDate())
        { }

        public TimerCell(DateTime endDate)
        {
            EndDate = endDate;
            Alignment = TableCellAlignment.Center;
        }
    }
}
