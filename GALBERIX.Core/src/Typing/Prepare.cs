using GALBERIX.Core.Models;
using GALBERIX.Core.Text;

namespace GALBERIX.Core.Typing
{
	// A text the candidate added as their own.
	public sealed class OwnTextItem
	{
		public string Id;
		public string Title;
		public string Language;
		public string Text;
		public int Part;
		public long At;
	}

	// What Prepare hands a test: the text as sent; its language as it is
	// displayed; whether it is Kruti Dev to type; whether it was cut at all.
	public sealed class Prepared
	{
		public string Text;
		public string Language;
		public bool Kruti;
		public bool Cut;
	}
}
