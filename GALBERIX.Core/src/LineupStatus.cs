/*
 * Lineup completeness states; OK is 0, so an unset LineupStatus reads as OK.
 */
using GALBERIX.Core.Json;

namespace GALBERIX.Core
{
	public enum LineupStatus
	{
		OK = 0,
		Incomplete = 1,
		NoLineup = 2
	}
}
