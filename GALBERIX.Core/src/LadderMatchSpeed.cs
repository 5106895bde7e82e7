/*
 * Ladder match speed values; the constant products give x1 = 1, x2 = 4 and x3 = 8.
 */
namespace GALBERIX.Core
{
	public enum LadderMatchSpeed
	{
		x1 = 1,
		x2 = 2*2,
		x3 = 2*2*2,
	}
}
