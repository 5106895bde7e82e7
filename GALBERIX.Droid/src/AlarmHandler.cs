/*
 * Turns a fired alarm broadcast back into a notification. It rebuilds the notification from the
 * intent extras that AndroidNotificationManager stored when it scheduled the alarm. It then hands
 * the notification to that manager, which decides between in-app and system display.
 */
using Android.App;
using Android.Content;
using GALBERIX.Core;

namespace GALBERIX.Droid
{
    [BroadcastReceiver(Enabled = true, Label = "Local Notifications Broadcast Receiver")]
    public class AlarmHandler : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            // Broadcasts with no extras are dropped. Alarms built by GetIntentFromNotificationData
            // carry all four keys, though any of their values may be null.
            if (intent?.Extras != null)
            {
                // The static Instance can be null when the alarm wakes a fresh process, so the
                // call below builds a manager on demand. That new manager then registers itself as
                // Instance.
                var id = intent.GetStringExtra(AndroidNotificationManager.IdKey);
                var title = intent.GetStringExtra(AndroidNotificationManager.TitleKey);
                var message = intent.GetStringExtra(AndroidNotificationManager.MessageKey);
                var icon = intent.GetStringExtra(AndroidNotificationManager.IconKey);
                (AndroidNotificationManager.Instance ?? new AndroidNotificationManager()).ShowNotification(new NotificationData(id, title, message, icon));
            }
        }
    }
}
