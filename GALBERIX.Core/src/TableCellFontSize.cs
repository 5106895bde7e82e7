/*
 * Cell font sizes where Default is 0, Large is 1 and Small is 2.
 */
namespace GALBERIX.Core
{
	public enum TableCellFontSize
	{
		Default = 0,
		Large = 1,
		Small = 2
	}
}
