/*
 * UI-side operations for a tutorial: reading the current menu item, tab and lock state,
 * navigating, opening menus and popups, highlighting controls, and locking or unlocking input.
 */
using System;

namespace GALBERIX.Core
{
    public interface ITutorialController
    {
        MenuItemIdentifier GetCurrentMenuItem();

        int GetCurrentTabIndex();

        bool GetIsUILocked();

        void RestartAnimations();

        bool GetIsDummyTutorial();

        /// <summary>
        /// tabIndex defaults to 0 when only a menu item is given.
        /// </summary>
        void NavigateTo(MenuItemIdentifier menuItemIdentifier, int tabIndex = 0);

        void ActivateSubmenu(SubmenuIdentifier identifier);

        void ShowPopup(TutorialStep tutorialStep);

        void OpenContextMenu();

        void OpenMainMenu();

        bool TryToHighlightControl(string controlId, bool canBeDisabled, bool isDropdown, bool addShadow);

        void CloseLadderPopup();

        void LockUI(bool showProgress);

        void UnlockUI();

        /// <summary>
        /// Both arguments are optional: hideArrow defaults to true and callback to null.
        /// </summary>
        void HideTutorialServiceViews(bool hideArrow = true, Action callback = null);

        void ShowNextArea(object control);
    }
}
