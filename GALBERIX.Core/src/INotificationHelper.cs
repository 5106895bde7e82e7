/*
 * Declares startup checks for push-notification availability and custom-popup acceptance, plus a
 * push alert.
 */
using System.Threading.Tasks;

namespace GALBERIX.Core
{
	public interface INotificationHelper
	{
		Task<bool> CheckForAvailablePushNotifications();

		bool CheckForCustomPopupAccepted();

		Task HandleStartupNotificationCheck();

		Task ShowPushNotificationAlert();
	}
}
