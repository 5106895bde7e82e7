/*
 * Column header for a table: text, alignment, width (default 1) and CellType. The main constructor
 * flags Avatar, ImageButton and Image columns as IsSquare; the parameterless constructor leaves
 * the flag false.
 */
namespace GALBERIX.Core
{
	public class HeaderCell : TextCell
	{
		public CellType CellType { get; set; }
		public bool IsSquare { get; set; }

		public int Width { get; set; } = 1;

		public HeaderCell()
		{
		}

		public HeaderCell(CellType cellType, int width)
			: this(string.Empty, width, TableCellAlignment.Left, cellType)
		{
		}

		public HeaderCell(string text, int width = 1, TableCellAlignment alignment = TableCellAlignment.Left, CellType cellType = CellType.Default)
			: base(text, alignment)
		{
			Width = width;
			CellType = cellType;

			if (cellType == CellType.Avatar || cellType == CellType.ImageButton || cellType == CellType.Image)
			{
				IsSquare = true;
			}
		}
	}
}
