/*
 * Table cell that shows a named image and acts as a button, with an optional command and command
 * parameter.
 */
namespace GALBERIX.Core
{
	using System.Windows.Input;

	public class ImageButtonCell : TableCell
	{
		public ICommand Command { get; set; }
		public object CommandParameter { get; set; }
		public string ImageName { get; set; }

		public ImageButtonCell(string imageName, ICommand command = null, object commandParameter = null)
		{
			ImageName = imageName;
			Command = command;
			CommandParameter = commandParameter;
		}
	}
}
