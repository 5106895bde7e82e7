/*
 * Table cell describing a button: a title, a ButtonType, an integer value and an optional ICommand
 * with its parameter. TextColor is not set by the constructor and keeps its default until
 * assigned.
 */
namespace GALBERIX.Core
{
	using System.Windows.Input;

	public class ButtonCell : TextCell
	{
		public string Title { get; set; }
		public ButtonType ButtonType { get; set; }
		public TableCellColor TextColor { get; set; }
		public int Value { get; set; }
		public ICommand Command { get; set; }
		public object CommandParameter { get; set; }

		public ButtonCell(string title, ButtonType buttonType = ButtonType.Standart, int value = 0, ICommand command = null, object commandParameter = null)
		{
			Title = title;
			ButtonType = buttonType;
			Value = value;
			Command = command;
			CommandParameter = commandParameter;
		}
	}
}
