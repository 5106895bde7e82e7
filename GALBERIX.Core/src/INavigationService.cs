/*
 * Declares screen navigation in two layers. INavigationService maps ScreenIdentifier values to
 * view types and tracks the current screen and tab, while INavigator works with a concrete view
 * Type and selects tabs.
 */
using System;
using System.Threading.Tasks;

namespace GALBERIX.Core
{
	public interface INavigationService
	{
		event EventHandler<NavigationEventArgs> Navigated;

		void Register(ScreenIdentifier screen, Type viewType);

		void NavigateTo(ScreenIdentifier screen);

		void NavigateTo(ScreenIdentifier screen, int tabIndex);

		void NavigateBack();

		void SetNavigator(INavigator navigator);

		void MoveToTab(int tabIndex);

		void ReportTabChanged(int tabIndex);

		ScreenIdentifier GetCurrentScreen();

		int GetCurrentTabIndex();

		/// <summary>
		/// canNavigate returns a Task, so a screen's leave check can await a user prompt before
		/// answering.
		/// </summary>
		void SetCanLeave(ScreenIdentifier screen, Func<Task<bool>> canNavigate);
	}

	public interface INavigator
	{
		void NavigateTo(Type screenType, bool isGameScreen, bool toModalScreen);

		void SelectTab(int tabIndex);
	}
}
