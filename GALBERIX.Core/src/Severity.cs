/*
 * Three severity levels with implicit values Normal = 0, Medium = 1 and High = 2.
 */
namespace GALBERIX.Core
{
	public enum Severity
	{
		Normal,
		Medium,
		High
	}
}
