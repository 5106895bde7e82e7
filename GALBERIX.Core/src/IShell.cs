
/*
 * Declares shell-level UI controls: locking, progress, menu updates, badges and notifications.
 * IShell is itself an IShellView and also accepts another one through SetCurrentShell.
 */
namespace GALBERIX.Core
{
	public interface IShell : IShellView
	{
		void SetCurrentShell(IShellView shellView);
	}

	public interface IShellView
	{
		void Lock();

		void Unlock();

		void StartProgress();

		void StopProgress();

		void UpdateMenu();

		void ShowNotification(BadgeControllerType type, string message, string extra);

		void ShowNotification(NotificationData notification);

		void UpdateBadge(MenuItemIdentifier id);

		void OpenMainMenu();
	}
}
