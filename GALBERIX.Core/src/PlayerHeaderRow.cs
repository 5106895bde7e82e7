/*
 * Header row with an avatar column of width 1 and a translated Player column of width 4.
 */
namespace GALBERIX.Core
{
	public class PlayerHeaderRow : HeaderRow
	{
		public static PlayerHeaderRow Default { get; } = new PlayerHeaderRow();

		public PlayerHeaderRow()
			: base(new HeaderCell(CellType.Avatar, 1), new HeaderCell("Player".Translate(), 4, TableCellAlignment.Left, CellType.PlayerInfo))
		{
		}
	}
}
