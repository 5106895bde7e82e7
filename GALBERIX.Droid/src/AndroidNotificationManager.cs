/*
 * Schedules, shows and cancels local notifications and subscribes to push topics. Callers use
 * string notification ids, but Android needs integer ids, so a persisted list of key-to-int
 * mappings sits between them. TryGetIntId hands out and removes those ints, and the map is saved
 * to Preferences as JSON on every change. A delayed notification becomes an AlarmManager broadcast
 * to AlarmHandler, which calls back into ShowNotification. That method shows the notification in
 * the app when the process is foreground or visible, and otherwise posts a system notification on
 * the channel created in InitializeManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AndroidX.Core.App;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Widget;
using GALBERIX.Core;
using Xamarin.Essentials;
using Newtonsoft.Json;
using Firebase.Messaging;

namespace GALBERIX.Droid
{
    public class AndroidNotificationManager : INotificationManager
    {
        /// <summary>
        /// Preferences key under which the JSON-serialized id map is stored.
        /// </summary>
        private const string idMappingPreferenceKey = "notification_id_mapping";

        // Notification channel for Android Oreo and higher
        private const string channelId = "default";
        private const string channelName = "Default";
        private const string channelDescription = "The default channel for notifications.";

        /// <summary>
        /// Set by the first instance constructed and never cleared. AlarmHandler reuses it rather
        /// than building a new manager.
        /// </summary>
        public static AndroidNotificationManager Instance { get; private set; }

        /// <summary>
        /// Intent extra keys shared with AlarmHandler; both sides must use the same strings.
        /// </summary>
        public const string IdKey = "id";
        public const string TitleKey = "title";
        public const string MessageKey = "message";
        public const string IconKey = "icon";

        /// <summary>
        /// Only the first constructed instance initializes in its constructor, so later instances
        /// rely on the lazy checks in the public methods.
        /// </summary>
        private bool _isManagerInitialized;

        private NotificationManager _manager;
        /// <summary>
        /// Loaded at most once per instance, so each instance has its own copy of the persisted
        /// list.
        /// </summary>
        private List<IdMapping> _map;

        public AndroidNotificationManager()
        {
            if (Instance == null)
            {
                InitializeManager();
                Instance = this;
            }

            ReadOrCreateMap();
            // Drops mappings older than 31 days. This only changes the in-memory list, which is
            // written back on the next change made by TryGetIntId.
            var oldDate = DateTime.Today.AddDays(-31);
            foreach (var mapping in _map.Where(x => x.Date < oldDate).ToArray())
            {
                _map.Remove(mapping);
            }
        }

        public void SendNotification(NotificationData notification, DateTime? notifyTime = null)
        {
            // A time already in the past is dropped silently, with nothing scheduled and nothing
            // shown.
            if (notifyTime != null && notifyTime < DateTime.Now)
                return;
            if (!_isManagerInitialized)
                InitializeManager();
            // With no time, the notification goes straight to the in-app shell and never becomes a
            // system notification.
            if (notifyTime != null)
                DelayNotification(notifyTime.Value, notification);
            else
                ShowInApp(notification);
        }

        private Intent GetIntentFromNotificationData(NotificationData notification)
        {
            var intent = new Intent(Application.Context, typeof(AlarmHandler));
            intent.PutExtra(IdKey, notification.Id);
            intent.PutExtra(TitleKey, notification.Title);
            intent.PutExtra(MessageKey, notification.Message);
            intent.PutExtra(IconKey, notification.Icon);
            return intent;
        }

        private void DelayNotification(DateTime dateTime, NotificationData notification)
        {
            // With remove false, the call reuses the key's existing int or allocates a new one and
            // persists it. Rescheduling the same key therefore reuses the same request code.
            TryGetIntId(notification.Id, false, out int id);
            // The int id is the request code, and UpdateCurrent makes a second schedule for the
            // same id replace the extras of the pending broadcast.
            var pendingIntent = PendingIntent.GetBroadcast(Application.Context, id, GetIntentFromNotificationData(notification), PendingIntentFlags.UpdateCurrent);
            var triggerTime = GetNotifyTime(dateTime);
            var alarmManager = Application.Context.GetSystemService(Context.AlarmService) as AlarmManager;
            // RtcWakeup takes wall-clock milliseconds since the Unix epoch, which GetNotifyTime
            // produces.
            alarmManager.Set(AlarmType.RtcWakeup, triggerTime, pendingIntent);
        }

        private void CancelAlarm(int id)
        {
            var intent = new Intent(Application.Context, typeof(AlarmHandler));
            // The intent has no extras. Android matches pending intents without comparing extras,
            // so this one with the same target and request code finds the scheduled alarm.
            var pendingIntent = PendingIntent.GetBroadcast(Application.Context, id, intent, PendingIntentFlags.UpdateCurrent);
            var alarmManager = Application.Context.GetSystemService(Context.AlarmService) as AlarmManager;
            alarmManager.Cancel(pendingIntent);
        }

        private void ReadOrCreateMap()
        {
            // Once loaded, the in-memory list is authoritative and Preferences is not read again.
            if (_map != null) return;
            var value = Preferences.Get(idMappingPreferenceKey, string.Empty);
            if (string.IsNullOrEmpty(value))
                _map = new List<IdMapping>();
            else
            {
                // Unreadable JSON resets to an empty map. The stored value is only overwritten on
                // the next change.
                try
                {
                    _map = JsonConvert.DeserializeObject<List<IdMapping>>(value);
                }
                catch
                {
                    _map = new List<IdMapping>();
                }
            }
        }

        /// <summary>
        /// Maps a string key to an integer notification id. Lookup with remove false allocates a
        /// mapping if none exists; with remove true, the mapping is deleted after its id is read.
        /// It returns false only when removing an unknown key, in which case id is 0.
        /// </summary>
        private bool TryGetIntId(string key, bool remove, out int id)
        {
            ReadOrCreateMap();
            id = 0;
            var mapping = _map.FirstOrDefault(x => x.Key == key);
            if (mapping == null && remove) return false;

            // A new id is the current maximum plus one, or 1 for an empty map. For example,
            // existing ids 3 and 7 give 8.
            id = mapping?.Id ?? (_map.Count > 0 ? (_map.Max(x => x.Id) + 1) : 1);
            var isChanged = false;
            if (mapping == null && !remove)
            {
                _map.Add(new IdMapping(key, id));
                isChanged = true;
            }
            if (mapping != null && remove)
            {
                _map.Remove(mapping);
                isChanged = true;
            }
            // Lookups that change nothing skip the Preferences write.
            if (isChanged)
            {
                var json = JsonConvert.SerializeObject(_map);
                Preferences.Set(idMappingPreferenceKey, json);
            }
            return true;
        }

        /// <summary>
        /// Entry point for fired alarms. It picks in-app or system display from the importance of
        /// the app's own process.
        /// </summary>
        public void ShowNotification(NotificationData notification)
        {
            var myProcess = new ActivityManager.RunningAppProcessInfo();
            ActivityManager.GetMyMemoryState(myProcess);
            // Importance is compared as ints for Visible, so both foreground and visible processes
            // count as the user looking at the app.
            if (myProcess.Importance == Importance.Foreground
                     || (int)myProcess.Importance == (int)Importance.Visible)
            {
                ShowInApp(notification);
                // After showing in-app, the system notification and alarm for the same id are
                // cancelled, and its mapping is removed.
                CancelNotification(notification.Id);
            }
            else
            {
                ShowInBackground(notification);
            }
        }

        private void ShowInApp(NotificationData notification)
        {
            ComponentFactory.Resolve<IShell>().ShowNotification(notification);
        }

        private void ShowInBackground(NotificationData data)
        {
            if (!_isManagerInitialized)
                InitializeManager();
            // This consumes the mapping, so a key shown in the background is not cancellable
            // afterwards. An unmapped key leaves id at 0.
            TryGetIntId(data.Id, true, out int id);
            // Tapping the notification opens MainActivity. It auto-cancels and uses the default
            // sound and vibration.
            var pendingIntent = PendingIntent.GetActivity(Application.Context, id, new Intent(Application.Context, typeof(MainActivity)), PendingIntentFlags.UpdateCurrent);
            var notification = new NotificationCompat.Builder(Application.Context, channelId)
                .SetContentIntent(pendingIntent)
                .SetContentTitle(data.Title)
                .SetContentText(data.Message)
                .SetLargeIcon(global::Android.Graphics.BitmapFactory.DecodeResource(Application.Context.Resources, Resource.Drawable.icon32))
                .SetSmallIcon(Resource.Drawable.icon32)
                .SetDefaults((int)NotificationDefaults.Sound | (int)NotificationDefaults.Vibrate)
                .SetAutoCancel(true)
                .Build();
            _manager.Notify(id, notification);
        }

        private void InitializeManager()
        {
            // On API 26 and later, notifications posted to a channel that was never created are
            // not displayed, so the channel is created here before any Notify call.
            _manager = Application.Context.GetSystemService(Context.NotificationService) as NotificationManager;

            // Android 8.0 (API level 26) and higher
            if ((int)Build.VERSION.SdkInt >= 26)
            {
                var chanelNameJava = new Java.Lang.String(channelName);
                var channel = new NotificationChannel(channelId, chanelNameJava, NotificationImportance.Default)
                {
                    Description = channelDescription
                };
                _manager.CreateNotificationChannel(channel);
            }
            _isManagerInitialized = true;
        }

        /// <summary>
        /// Converts through UTC to milliseconds since the Unix epoch; a DateTime of unspecified
        /// kind is treated as local. For example, one second past the epoch in UTC gives 1000.
        /// </summary>
        private long GetNotifyTime(DateTime notifyTime) =>
            (long)(TimeZoneInfo.ConvertTimeToUtc(notifyTime) - new DateTime(1970, 1, 1)).TotalMilliseconds;

        public void CancelNotification(params string[] ids)
        {
            if (!_isManagerInitialized)
                InitializeManager();
            // With no ids given, every notification of this app in the tray is cleared. Alarms and
            // the id map are left as they are.
            if (ids == null || ids.Length == 0)
            {
                _manager.CancelAll();
                return;
            }

            foreach (var id in ids)
            {
                // Unknown keys are skipped. Known ones lose both their posted notification and any
                // pending alarm.
                if (TryGetIntId(id, true, out int intId))
                {
                    _manager.Cancel(intId);
                    CancelAlarm(intId);
                }
            }
        }

        public void SubscribeToChannel(string userId)
        {
            // Every user gets the shared topic plus a topic named after their own id.
            FirebaseMessaging.Instance.SubscribeToTopic("global");
            FirebaseMessaging.Instance.SubscribeToTopic(userId);
        }

        /// <summary>
        /// Serialized into the JSON map. The parameterless constructor lets Json.NET create
        /// instances, and Date is what the constructor's 31-day pruning compares against.
        /// </summary>
        private class IdMapping
        {
            public string Key { get; set; }
            public int Id { get; set; }
            public DateTime Date { get; set; }

            public IdMapping()
            { }

            public IdMapping(string key, int id)
            {
                Key = key;
                Id = id;
                Date = DateTime.Today;
            }
        }
    }
}
