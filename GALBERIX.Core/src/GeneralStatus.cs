/*
 * Outcome level with fixed numbers: none, success or warning.
 */
namespace GALBERIX.Core
{
	public enum GeneralStatus
	{
		None = 0,
		Success = 1,
		Warning = 2
	}
}
