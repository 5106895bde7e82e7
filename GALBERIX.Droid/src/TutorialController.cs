/*
 * Carries out tutorial steps on Android: navigation, menus, UI locking, popups, and highlighting a
 * control found by tag with a shadow overlay. Services are resolved from ComponentFactory on first
 * use and cached. Highlighting searches the tutorial popup when it is a FrameLayout and the main
 * page container otherwise. It then reuses or adds a TutorialShadowLayout there and cuts a hole at
 * the control's on-screen rectangle. _shadowLayout keeps the last overlay, so
 * HideTutorialServiceViews and ShowNextArea act on it.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using GALBERIX.Core;
using Java.Lang;
using View = Android.Views.View;

namespace GALBERIX.Droid
{
    public class TutorialController : ITutorialController
    {
        private const string ShadowLayoutTag = "tutorial_shadow_layout";
        
        private readonly Context _context;
        private FrameLayout _rootMainContainer;
        /// <summary>
        /// Picks the tutorial popup when it is a FrameLayout, so the overlay goes inside the popup;
        /// otherwise it picks the main page container.
        /// </summary>
        private FrameLayout CurrentMainContainer => PopupService?.GetTutorialPopup() as FrameLayout ?? RootMainContainer;
        /// <summary>
        /// The container is cached only once found. If the context is not a MainActivity the lookup
        /// yields null, and it is tried again on the next access.
        /// </summary>
        private FrameLayout RootMainContainer => _rootMainContainer ?? (_rootMainContainer =  ((_context as MainActivity) as Activity)?.FindViewById<FrameLayout>(Resource.Id.mainPageContainer));
        private TutorialShadowLayout _shadowLayout;
        private INavigationService _navigationService;
        private INavigationService NavigationService => _navigationService ?? (_navigationService = ComponentFactory.Resolve<INavigationService>());
        private IPopupService _popupService;
        private IPopupService PopupService => _popupService ?? (_popupService = ComponentFactory.Resolve<IPopupService>());

        private IShell _shell;
        private IShell Shell => _shell ?? (_shell = ComponentFactory.Resolve<IShell>());
        /// <summary>
        /// Mirrors the Shell lock set by LockUI and cleared by UnlockUI; GetIsUILocked reads it
        /// back.
        /// </summary>
        private bool _isUILocked = false;
        
        public TutorialController(Context context)
        {
            _context = context;
        }

        public void ActivateSubmenu(SubmenuIdentifier identifier)
        {
        }

        public void CloseLadderPopup()
        {
            var ladderPopup = PopupService?.GetTutorialPopup() as LadderPopup;
            ladderPopup?.Close();
        }

        public MenuItemIdentifier GetCurrentMenuItem()
        {
            return NavigationService.GetCurrentScreen().GetMenuItemIdentifier();
        }

        public bool GetIsDummyTutorial()
        {
            return false;
        }

        public void HideTutorialServiceViews(bool hideArrow = true, Action callback = null)
        {
            if (_shadowLayout != null)
            {
                _shadowLayout.Hide(hideArrow, callback);
            }
            else
            {
                // The callback runs even when no overlay exists, so callers can continue from it
                // either way.
                callback?.Invoke();
            }
        }

        public void LockUI(bool showProgress)
        {
            Shell.Lock();
            _isUILocked = true;
        }

        public void NavigateTo(MenuItemIdentifier menuItemIdentifier, int tabIndex = 0)
        {
            NavigationService.NavigateTo(menuItemIdentifier.GetScreenIdentifier(), tabIndex);
        }

        public void OpenContextMenu()
        {
        }

        public void OpenMainMenu()
        {
            Shell.OpenMainMenu();
        }

        public void RestartAnimations()
        {
        }

        public void ShowPopup(TutorialStep tutorialStep)
        {
            var popup = new TutorialPopupViewModel(tutorialStep);
            PopupService.ShowPopupAsync(popup);
        }

        public bool TryToHighlightControl(string controlId, bool canBeDisabled, bool isDropdown, bool addShadow)
        {
            var control = CurrentMainContainer.FindViewWithTag(controlId);
            
            // Returns false for a missing tag and for a control that is invisible or gone; no
            // overlay is touched in that case.
            if (control == null || control.Visibility != ViewStates.Visible)
                return false;

            AddShadows(control);
            
            return true;
        }

        private void AddShadows(View control)
        {
            // Looks for an overlay already in this container by tag, so repeated highlights move
            // one hole instead of stacking overlays.
            _shadowLayout = CurrentMainContainer.FindViewWithTag(ShadowLayoutTag) as TutorialShadowLayout;
            
            if (_shadowLayout == null)
            {
                _shadowLayout = new TutorialShadowLayout(_context) {Tag = ShadowLayoutTag};
                // -1 by -1 is MATCH_PARENT in both directions, so the overlay covers the
                // container. The anchor view is then raised above it.
                CurrentMainContainer.AddView(_shadowLayout, new FrameLayout.LayoutParams(-1, -1));
                CurrentMainContainer.FindViewById<View>(Resource.Id.shadowLayoutAnchorView)?.BringToFront();
            }

            var rect = new Rect();
            control.GetGlobalVisibleRect(rect);

            _shadowLayout.SetHolePosition(rect);
            _shadowLayout.Show();
        }

        public void UnlockUI()
        {
            Shell.Unlock();
            _isUILocked = false;
        }

        public void ShowNextArea(object control)
        {
            var view = control as View;

            if (view != null)
            {
                var rect = new Rect();
                view.GetGlobalVisibleRect(rect);

                // Does nothing if control is not a View or if no overlay has been created yet.
                _shadowLayout?.ShowNextArea(rect);
            }
        }

        public int GetCurrentTabIndex()
        {
            return NavigationService.GetCurrentTabIndex();
        }

        public bool GetIsUILocked()
        {
            return _isUILocked;
        }
    }
}
