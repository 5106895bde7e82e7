/*
 * Forwards shell calls such as progress, badges, menu, locking and notifications to whichever view
 * was last passed to SetCurrentShell. Until a view is set, or after null is set, each call is
 * silently dropped instead of throwing.
 */
namespace GALBERIX.Core
{
    public class BaseShell : IShell, IShellView
    {
        /// <summary>
        /// The only state, replaced wholesale by SetCurrentShell, which also accepts null to detach
        /// the view.
        /// </summary>
        private IShellView _shellView;

        public void SetCurrentShell(IShellView shell)
        {
            this._shellView = shell;
        }

        /// <summary>
        /// Guard used by each forwarding method below, so a shell without a view does nothing.
        /// </summary>
        private bool CheckCurrentShell()
        {
            return this._shellView != null;
        }

        public void ShowNotification(BadgeControllerType type, string message, string extra)
        {
            if (this.CheckCurrentShell()) { this._shellView.ShowNotification(type, message, extra); }
        }

        #region IProgressShell

        public void StartProgress()
        {
            if (this.CheckCurrentShell()) { this._shellView.StartProgress(); }
        }

        public void StopProgress()
        {
            if (this.CheckCurrentShell()) { this._shellView.StopProgress(); }
        }

        public void UpdateBadge(MenuItemIdentifier id)
        {
            if (this.CheckCurrentShell()) { this._shellView.UpdateBadge(id); }
        }

        #endregion

        public void UpdateMenu()
        {
            if (this.CheckCurrentShell()) { this._shellView.UpdateMenu(); }
        }

        public void Lock()
        {
            if (this.CheckCurrentShell()) { this._shellView.Lock(); }
        }

        public void Unlock()
        {
            if (this.CheckCurrentShell()) { this._shellView.Unlock(); }
        }

        public void OpenMainMenu()
        {
            if (this.CheckCurrentShell()) { this._shellView.OpenMainMenu(); }
        }

        public void ShowNotification(NotificationData notification)
        {
            if (this.CheckCurrentShell()) { this._shellView.ShowNotification(notification); }
        }
    }
}
