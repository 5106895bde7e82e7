/*
 * One display row of the statistics lists; a row that has a name and no value counts as a title.
 */
namespace GALBERIX.Core
{
	using System;

	public class StatisticsItem
	{
		public string Image { get; set; }
		public string Name { get; set; }
		public string Value { get; set; }

		public bool IsTitle => !String.IsNullOrEmpty(Name) && String.IsNullOrEmpty(Value);
		public bool IsMoney { get; set; }

		public StatisticsItem()
		{
		}

		public StatisticsItem(string name, long value = -1, bool isMoney = false, string image = null)
		{
			Name = name;
			// -1 means no value. 1234 as money gives "€ 1,234" with en-US number formatting, and a
			// non-money value still starts with a space.
			Value = value == -1 ? null : $"{(isMoney ? "€" : string.Empty)} {value:N0}";
			IsMoney = isMoney;
			Image = image;
		}
	}
}
