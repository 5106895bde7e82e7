/*
 * Handles incoming Firebase push messages while the service receives them. It passes only messages
 * that carry a notification payload to the in-app shell, as notifications with an empty id. A
 * data-only message is ignored.
 */
using Android.App;
using Android.Content;
using Android.OS;
using GALBERIX.Core;
using Firebase.Messaging;

namespace GALBERIX.Droid
{
    [Service]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class MyFirebaseMessagingService : FirebaseMessagingService
    {
        public override void OnMessageReceived(RemoteMessage remoteMessage)
        {
            var notification = remoteMessage.GetNotification();
            if(notification == null)
                return;
            var icon = string.Empty;
            // If the data has entries but no icon key, TryGetValue sets icon to null rather than
            // leaving it empty.
            if (remoteMessage.Data != null && remoteMessage.Data.Count > 0)
                remoteMessage.Data.TryGetValue("icon", out icon);
            ComponentFactory.Resolve<IShell>().ShowNotification(new NotificationData(string.Empty, notification.Title, notification.Body, icon));
        }
    }
}
