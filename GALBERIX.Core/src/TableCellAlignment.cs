/*
 * Cell alignments where Left is 0, Right is 1 and Center is 2.
 */
namespace GALBERIX.Core
{
	public enum TableCellAlignment
	{
		Left = 0,
		Right = 1,
		Center = 2
	}
}
