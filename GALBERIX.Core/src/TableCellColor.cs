/*
 * Six cell colour roles numbered 0 to 5, with Default at 0.
 */
namespace GALBERIX.Core
{
	public enum TableCellColor
	{
		Default = 0,
		Accent = 1,
		Negative = 2,
		Positive = 3,
		Highlight = 4,
		Light = 5
	}
}
