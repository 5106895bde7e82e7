/*
 * Three premium item keys numbered 0 to 2, starting with Stars.
 */
namespace GALBERIX.Core
{
	public enum PremiumUserDefaults
	{
		Stars = 0,
		MediPacks = 1,
		PremiumAccount = 2
	}
}
