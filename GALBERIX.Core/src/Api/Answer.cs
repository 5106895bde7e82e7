/*
 * Holds a result value or an error message; success means no error was set.
 */
namespace GALBERIX.Core.Api
{
	public sealed class Answer<T> where T : class
	{
		public T Value;
		public string Error;
		/// <summary>
		/// Only Error is checked, so Ok can be true while Value is null.
		/// </summary>
		public bool Ok => Error == null;
	}
}
