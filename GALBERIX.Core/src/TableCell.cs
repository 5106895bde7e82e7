/*
 * Base class for table cells, carrying only their alignment.
 */
namespace GALBERIX.Core
{
    public class TableCell
    {
        public TableCellAlignment Alignment { get; set; }
    }
}
