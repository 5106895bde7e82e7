/*
 * Tracks the current screen, the one before it and the tab last chosen on each screen. It forwards
 * screen and tab changes to an `INavigator` set from outside. On each change it raises `Navigated`
 * with the screen and tab.
 */
using GALBERIX.Core.ModelExtensions;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GALBERIX.Core
{
	/// <summary>
	/// The screen and tab index that `Navigated` subscribers receive after a change.
	/// </summary>
	public class NavigationEventArgs : EventArgs
	{ 
		public ScreenIdentifier Screen { get; }
		public int TabIndex { get; }
		
		public NavigationEventArgs(ScreenIdentifier screen, int tabIndex)
		{
			Screen = screen;
			TabIndex = tabIndex;
		}
	}
	
	public class NavigationService : INavigationService
	{
		/// <summary>
		/// Maps each screen to the view type that `Register` set for it. Screens without an entry
		/// still update state and raise events, but the navigator is not called.
		/// </summary>
		private readonly Dictionary<ScreenIdentifier, Type> _screenTypes;
		/// <summary>
		/// Holds the tab last chosen on each screen. Screens without an entry count as tab 0.
		/// </summary>
		private readonly Dictionary<ScreenIdentifier, int> _screenTabs;
		/// <summary>
		/// Holds the optional async checks, set through `SetCanLeave`, that can veto going back
		/// from a screen.
		/// </summary>
		private readonly Dictionary<ScreenIdentifier, Func<Task<bool>>> _screenCanLeave;

		private INavigator _navigator;
		private ScreenIdentifier _lastScreen;
		private ScreenIdentifier _currentScreen;

		public event EventHandler<NavigationEventArgs> Navigated;

		public NavigationService()
		{
			_screenTypes = new Dictionary<ScreenIdentifier, Type>();
			_screenTabs = new Dictionary<ScreenIdentifier, int>();
			_screenCanLeave = new Dictionary<ScreenIdentifier, Func<Task<bool>>>();
		}

		private int GetScreenTab(ScreenIdentifier screen)
		{
			if (!_screenTabs.TryGetValue(screen, out var tab))
			{
				tab = 0;
			}

			return tab;
		}

		/// <summary>
		/// Tab selection still happens when the screen is already current, because `NavigateTo`
		/// returns early only for itself.
		/// </summary>
		public void NavigateTo(ScreenIdentifier screen, int tabIndex)
		{
			NavigateTo(screen);
			MoveToTab(tabIndex);
		}

		/// <summary>
		/// Calling this for the current screen does nothing. `SetNavigator` must have been called
		/// before reaching a registered screen.
		/// </summary>
		public void NavigateTo(ScreenIdentifier screen)
		{
			if (_currentScreen == screen)
			{
				return;
			}

			ComponentFactory.Resolve<ShellViewModel>().Title = string.Empty;
			_lastScreen = _currentScreen;
			_currentScreen = screen;

			if (_screenTypes.TryGetValue(screen, out var screenType))
			{
				var refreshSet = ComponentFactory.Resolve<ResourcesViewModel>();
				// Purchase availability is turned off only for the shop screen and on for every
				// other registered screen.
				refreshSet.IsPurchaseAvailable = !(screen == ScreenIdentifier.Shop);
				_navigator.NavigateTo(screenType, screen.IsGameScreen(), IsModal(screen));
			}

			// The event carries the tab remembered for this screen, so returning to a screen
			// restores its last tab.
			OnNavigated(screen, GetScreenTab(screen));
			AppAnalytics.Instance.TrackScreen(screen.ToString());
			NotificationHelper.Instance.UpdateInactivity(false);
		}

		/// <summary>
		/// If the tab equals the one remembered for the current screen (0 by default), nothing
		/// happens. Otherwise the navigator selects the tab and the choice is stored.
		/// </summary>
		public void MoveToTab(int tabIndex)
		{
			if (tabIndex == GetScreenTab(_currentScreen)) return;
			
			_navigator.SelectTab(tabIndex);
			_screenTabs[_currentScreen] = tabIndex;
			OnNavigated(_currentScreen, tabIndex);
		}

		private void OnNavigated(ScreenIdentifier screen, int tabIndex)
		{
			Navigated?.Invoke(this, new NavigationEventArgs(screen, tabIndex));
		}

		/// <summary>
		/// A screen is modal when its enum name contains an underscore; for example, a member named
		/// `X_Y` would open modally.
		/// </summary>
		private static bool IsModal(ScreenIdentifier screen)
		{
			return screen.ToString().Contains("_");
		}

		/// <summary>
		/// Only one step of history is kept. Going back from B to A makes B the last screen, so a
		/// second call returns to B.
		/// </summary>
		public void NavigateBack()
		{
			if (_lastScreen == ScreenIdentifier.None)
			{
				return;
			}

			// The task is not awaited, so this method returns before any leave check has finished.
			TaskExtension.FireAndForgetSafeAsync(NavigateBackTask());
		}

		private async Task NavigateBackTask()
		{
			// If the check for the current screen returns false, the navigation back is cancelled
			// and state stays unchanged.
			if (_screenCanLeave.TryGetValue(_currentScreen, out var canLeave) && canLeave != null)
			{
				if (!await canLeave())
				{
					return;
				}
			}

			ScreenIdentifier tempScreen = _lastScreen;
			_lastScreen = ScreenIdentifier.None;
			NavigateTo(tempScreen);
		}

		public void SetNavigator(INavigator navigator)
		{
			_navigator = navigator;
		}

		public void Register(ScreenIdentifier screen, Type viewType)
		{
			_screenTypes[screen] = viewType;
		}

		public ScreenIdentifier GetCurrentScreen()
		{
			return _currentScreen;
		}

        /// <summary>
        /// Unlike `MoveToTab`, this skips the navigator. It stores the tab and raises the event
        /// even when the tab has not changed.
        /// </summary>
        public void ReportTabChanged(int tabIndex)
        {
            _screenTabs[_currentScreen] = tabIndex;
            OnNavigated(_currentScreen, tabIndex);
        }

		public void SetCanLeave(ScreenIdentifier screen, Func<Task<bool>> canLeave)
		{
			_screenCanLeave[screen] = canLeave;
		}

        public int GetCurrentTabIndex()
        {
            return GetScreenTab(_currentScreen);
        }
    }
}
