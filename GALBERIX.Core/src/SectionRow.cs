/*
 * A header row holding only a name, an alignment and a background.
 */
namespace GALBERIX.Core
{
    public class SectionRow : ITableRow
    {
        public string Name { get; set; }

        public TableCellAlignment Alignment { get; set; }

        public TableRowBackground Background { get; set; }
    }
}
