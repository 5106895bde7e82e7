/*
 * Table cell with the data shown for a player: name, strength, cards, injury, sale flag, shirt
 * details and visibility flags for the shirt and the strength number.
 */
namespace GALBERIX.Core
{
	public class PlayerInfoCell : TableCell
	{
		public string Name { get; set; }
		public decimal Strength { get; set; }
		public int YellowCards { get; set; }
		public bool HasRedCard { get; set; }
		public int Injured { get; set; }
		public bool IsForSale { get; set; }
		public int ShirtNumber { get; set; }
		public string ShirtName { get; set; }
		public bool IsShirtVisible { get; set; }
		public bool IsStrengthNumberVisible { get; set; }
		public TableCellColor NameColor { get; set; }

		/// <summary>
		/// ShirtNumber defaults to -1 when none is given. NameColor is not set here and keeps its
		/// default until assigned.
		/// </summary>
		public PlayerInfoCell(string name, decimal strength, int yellowCards = 0, bool hasRedCard = false, int injured = 0, bool isForSale = false, string shirtName = null, int shirtNumber = -1, bool showShirt = true, bool showStrengthNumber = true)
		{
			Name = name;
			Strength = strength;
			YellowCards = yellowCards;
			HasRedCard = hasRedCard;
			Injured = injured;
			IsForSale = isForSale;
			ShirtNumber = shirtNumber;
			ShirtName = shirtName;
			IsShirtVisible = showShirt;
			IsStrengthNumberVisible = showStrengthNumber;
		}
	}
}
