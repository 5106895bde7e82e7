using System.Collections.Generic;

namespace GALBERIX.Core
{
    /// <summary>
    /// A table row that opens to show its subrows below it; its Command toggles it.
    /// </summary>
    public class ExpandableTableRow : TableRow
    {
        public bool IsExpanded { get; set; }

        public List<TableRow> Subrows { get; } = new List<TableRow>();

        public ExpandableTableRow(params TableCell[] cells) : base(cells)
        {
        }
    }
}
