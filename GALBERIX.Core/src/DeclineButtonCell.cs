/*
 * Image button cell with a fixed image name that takes only the optional command and parameter.
 */
namespace GALBERIX.Core
{
	using System.Windows.Input;

	public class DeclineButtonCell : ImageButtonCell
	{
		public DeclineButtonCell(ICommand command = null, object commandParameter = null) : base("button_decline_selector", command, commandParameter)
		{
		}
	}
}
