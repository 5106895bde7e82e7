/*
 * Plain data: a KeyStep is one key press with its codes and shift state, and a TextUnit pairs text
 * with its presses.
 */
using System.Collections.Generic;
using GALBERIX.Core.Text;

namespace GALBERIX.Core.Learn
{
	/// <summary>One key to press.</summary>
	public class KeyStep
	{
		public string Id;
		public string Code;
		public bool Shift;
		public string ShiftCode;
	}

	public class TextUnit
	{
		public string Text;
		public List<KeyStep> Keys;
	}
}
