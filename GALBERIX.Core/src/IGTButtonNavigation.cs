/*
 * Declares showing, hiding and selecting an item in button navigation.
 */
namespace GALBERIX.Core
{
	public interface IGTButtonNavigation
	{
		void Show();
		void Hide();

		void SetSelectedItem(int index);
	}
}
