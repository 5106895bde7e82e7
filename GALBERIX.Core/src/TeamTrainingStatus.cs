/*
 * Three team training states; Normal is 0, which is the value an unset status has.
 */
namespace GALBERIX.Core
{
	public enum TeamTrainingStatus
	{
		Normal = 0,
		Boost = 1,
		Warning = 2
	}
}
