/*
 * Eight row backgrounds numbered 0 to 7, with Default at 0.
 */
namespace GALBERIX.Core
{
	public enum TableRowBackground
	{
		Default = 0,
		New = 1,
		Inactive = 2,
		Warning = 3,
		Secondary = 4,
		PlayoffTop = 5,
		Playoff = 6,
		Relegation = 7
	}
}
