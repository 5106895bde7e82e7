/*
 * Declares sending notifications, optionally timed, cancelling several by id, and subscribing by
 * user id.
 */
using System;

namespace GALBERIX.Core
{
	public interface INotificationManager
	{
		void SendNotification(NotificationData notification, DateTime? notifyTime = null);
		void CancelNotification(params string[] ids);
		void SubscribeToChannel(string userId);
	}
}
