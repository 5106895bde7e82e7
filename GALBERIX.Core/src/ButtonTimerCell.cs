/*
 * Timer cell that also acts as a button: it is centered, ButtonType defaults to Premium, it takes
 * an optional command, and the end date also goes to the TimerCell base.
 */
namespace GALBERIX.Core
{
	using System;
	using System.Windows.Input;

	public class ButtonTimerCell : TimerCell
	{
		public TableCellColor TextColor { get; set; }
		public int Value { get; set; }

		public ButtonType ButtonType { get; set; } = ButtonType.Premium;
		public ICommand Command { get; set; }
		public object CommandParameter { get; set; }

		public ButtonTimerCell(DateTime endDate) : base(endDate)
		{
			EndDate = endDate;
			Alignment = TableCellAlignment.Center;
		}
	}
}
