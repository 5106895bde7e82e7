/*
 * Declares a platform hook turning a decimal strength into a Base64-encoded string.
 */
namespace GALBERIX.Core
{
	public interface IPlatformService
	{
		string GetStrengthStarsBase64(decimal strength);
	}
}
