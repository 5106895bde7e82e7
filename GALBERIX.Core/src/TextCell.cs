/*
 * A table cell showing text with an alignment, a color and a font size.
 */
namespace GALBERIX.Core
{
    public class TextCell : TableCell
    {
        public string Text { get; set; }
        public TableCellColor Color { get; set; }
        public TableCellFontSize FontSize { get; set; }

        public TextCell() { }
        /// <summary>
        /// Only the text is required; alignment defaults to left, and color and font size default
        /// to their Default values.
        /// </summary>
        public TextCell(string text, TableCellAlignment alignment = TableCellAlignment.Left, TableCellColor color = TableCellColor.Default, TableCellFontSize fontSize = TableCellFontSize.Default)
        {
            Text = text;
            Alignment = alignment;
            Color = color;
            FontSize = fontSize;
        }
    }
}
