/*
 * Text cell with a main text passed to TextCell plus optional top and bottom lines. The
 * constructor centers by default and forwards color and font size to the base.
 */
namespace GALBERIX.Core
{
    public class MultiTextCell : TextCell
	{
		public string MultiTopText { get; set; }
		public string MultiBottomText { get; set; }

		public MultiTextCell()
		{
		}

		public MultiTextCell(string multiMainText, string multiTopText = null, string multiBottomText = null, TableCellAlignment alignment = TableCellAlignment.Center,
			TableCellColor color = TableCellColor.Default, TableCellFontSize fontSize = TableCellFontSize.Default)
			: base(multiMainText, alignment, color, fontSize)
		{
			MultiTopText = multiTopText;
			MultiBottomText = multiBottomText;
		}
	}
}
