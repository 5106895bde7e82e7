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
		Swipe = 5
	}
}
