/*
 * Match kinds numbered 0 to 3; Ligaspiel is 0 and is therefore the default.
 */
namespace GALBERIX.Core
{
	public enum MatchType
	{
		Ligaspiel = 0,
		Instant = 1,
		Pokal = 2,
		Freundschaftsspiel = 3
	}
}
