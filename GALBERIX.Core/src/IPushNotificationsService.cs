/*
 * Declares registering and removing a device token on a remote-notification channel under a
 * subscribe key, with settable OnSuccess and OnFailure callbacks.
 */
using System;

namespace GALBERIX.Core
{
    public interface IPushNotificationsService
    {
        Action OnSuccess { get; set; }
        Action OnFailure { get; set; }

        void RegisterChannelForRemoteNotification(string subscribeKey, string channel, string deviceToken);
        void RemoveChannelForRemoteNotification(string subscribeKey, string channel, string deviceToken);
    }
}
