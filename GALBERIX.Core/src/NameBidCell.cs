/*
 * Text cell holding a name, a decimal bid and a club name.
 */
namespace GALBERIX.Core
{
	public class NameBidCell : TextCell
	{
		public string Name { get; set; }
		public decimal Bid { get; set; }
		public string Club { get; set; }

		public NameBidCell(string name, decimal bid, string club)
		{
			Name = name;
			Bid = bid;
			Club = club;
		}
	}
}
