namespace GALBERIX.Core
{
    /// <summary>
    /// A row of a table: a TableRow of cells or a SectionRow heading.
    /// </summary>
    public interface ITableRow
    {
    }
}
