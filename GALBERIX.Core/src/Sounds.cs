/*
 * Sound ids with explicit values; None is 6, not 0, so an unset Sounds field equals Button.
 */
using GALBERIX.Core.Json;

namespace GALBERIX.Core
{
	public enum Sounds
	{
		Button = 0,
		Menu = 1,
		Money = 2,
		Stamp = 3,
		Signature = 4,
		Swipe = 5,
		None = 6,
		Card = 7,
		Win = 8,
		MatchStart = 9,
		MatchEnd = 10,
		GoalForUs = 11,
		GoalAgainstUs = 12
	}
}
