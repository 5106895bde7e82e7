// Stand-in for Android.App (Xamarin.Android binding names): activities, the application, and the
// system services the app asks for. AppHost plays Android's part for a host program: it creates
// the application, launches activities through their lifecycle, and records started activities,
// broadcasts, notifications and alarms.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    /// <summary>Android's part for the host: the one application, its activities and its system services.</summary>
    public static class AppHost
    {
        private static readonly List<Activity> _activities = new List<Activity>();
        private static readonly List<Intent> _startedActivities = new List<Intent>();
        private static readonly List<Intent> _sentBroadcasts = new List<Intent>();
        private static string _packageName;
        private static string _filesDirectory;

        internal static Resources Resources { get; private set; } = new Resources();
        internal static AssetManager Assets { get; private set; } = new AssetManager();
        internal static PackageManager PackageManager { get; private set; } = new PackageManager();
        public static ActivityManager ActivityManager { get; private set; } = new ActivityManager();
        public static AlarmManager AlarmManager { get; private set; } = new AlarmManager();
        public static NotificationManager NotificationManager { get; private set; } = new NotificationManager();
        internal static Android.Views.InputMethods.InputMethodManager InputMethodManager { get; private set; } = new Android.Views.InputMethods.InputMethodManager();

        /// <summary>The app's package name (default: the entry assembly's name in lower case).</summary>
        public static string PackageName
        {
            get => _packageName ?? (Assembly.GetEntryAssembly()?.GetName().Name ?? "app").ToLowerInvariant();
            set => _packageName = value;
        }

        /// <summary>The folder Context.FilesDir names (default: the user's local data folder / package / files).</summary>
        public static string FilesDirectory
        {
            get => _filesDirectory ?? Path.Combine(LocalData(), PackageName, "files");
            set => _filesDirectory = value;
        }

        public static Application Application { get; private set; }

        /// <summary>The activity on top (the one the user sees), or null.</summary>
        public static Activity CurrentActivity => _activities.LastOrDefault();

        public static IReadOnlyList<Activity> Activities => _activities.ToList();

        /// <summary>Every intent given to StartActivity, in order.</summary>
        public static IReadOnlyList<Intent> StartedActivities => _startedActivities.ToList();

        /// <summary>Every intent sent as a broadcast (also by alarms), in order.</summary>
        public static IReadOnlyList<Intent> SentBroadcasts => _sentBroadcasts.ToList();

        /// <summary>Creates the application (of the given Application subclass, else a plain one) and calls its OnCreate.</summary>
        public static Application StartApplication(Type applicationType = null)
        {
            var app = applicationType == null ? new Application() : (Application)Activator.CreateInstance(applicationType);
            app.AttachBaseContext(new Context());
            Application = app;
            app.OnCreate();
            return app;
        }

        /// <summary>The activity class marked [Activity(MainLauncher = true)] among the loaded assemblies, or null.</summary>
        public static Type FindMainLauncher()
        {
            return AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => !a.IsDynamic)
                .SelectMany(a =>
                {
                    try
                    {
                        return a.GetTypes();
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        return e.Types.Where(t => t != null);
                    }
                })
                .FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) && t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
        }

        /// <summary>
        /// Creates an activity and takes it through OnCreate, OnStart and OnResume (the activity
        /// below is paused and stopped). Call it on the UI thread.
        /// </summary>
        public static Activity Launch(Type activityType, Intent intent = null, Bundle savedInstanceState = null)
        {
            if (Application == null)
            {
                StartApplication();
            }
            var activity = (Activity)Activator.CreateInstance(activityType);
            activity.AttachBaseContext(Application);
            activity.Intent = intent ?? new Intent(Application, activityType);
            var below = CurrentActivity;
            below?.PerformPause();
            _activities.Add(activity);
            activity.PerformCreate(savedInstanceState);
            activity.PerformStart();
            activity.PerformResume();
            below?.PerformStop();
            return activity;
        }

        /// <summary>Presses Back on the activity on top.</summary>
        public static void Back() => CurrentActivity?.OnBackPressed();

        internal static void Finish(Activity activity)
        {
            var index = _activities.IndexOf(activity);
            if (index < 0)
            {
                return;
            }
            var wasTop = index == _activities.Count - 1;
            if (wasTop)
            {
                activity.PerformPause();
            }
            _activities.RemoveAt(index);
            if (wasTop && CurrentActivity != null)
            {
                // Android calls OnRestart before OnStart for an activity that comes back to the
                // top; this stub has no OnRestart and goes straight to OnStart.
                CurrentActivity.PerformStart();
                CurrentActivity.PerformResume();
            }
            activity.PerformStop();
            activity.PerformDestroy();
            activity.Window.Detach();
        }

        internal static void StartActivity(Context context, Intent intent)
        {
            if (intent == null)
            {
                throw new ArgumentNullException(nameof(intent));
            }
            var target = intent.Action == Intent.ActionChooser ? intent.Extras?.Get(Intent.ExtraIntent) as Intent ?? intent : intent;
            var isOwnActivity = target.ComponentType != null && typeof(Activity).IsAssignableFrom(target.ComponentType);
            // An intent naming another package always throws here; one with no component and no
            // package is only recorded and starts nothing, whereas Android resolves it against
            // installed apps.
            if (!isOwnActivity && target.Package != null && target.Package != PackageName)
            {
                throw new ActivityNotFoundException($"No Activity found to handle {intent}");
            }
            _startedActivities.Add(intent);
            if (isOwnActivity)
            {
                Looper.MainLooper.Post(() => Launch(target.ComponentType, target));
            }
        }

        internal static void SendBroadcast(Context context, Intent intent)
        {
            _sentBroadcasts.Add(intent);
            // Only a receiver class named in the intent gets the broadcast, as a fresh instance;
            // receivers registered at run time get nothing here, unlike Android, which matches
            // them by filter.
            if (intent.ComponentType != null && typeof(BroadcastReceiver).IsAssignableFrom(intent.ComponentType))
            {
                Looper.MainLooper.Post(() =>
                {
                    var receiver = (BroadcastReceiver)Activator.CreateInstance(intent.ComponentType);
                    receiver.OnReceive((Context)Application ?? context, intent);
                });
            }
        }

        /// <summary>Forgets the application, its activities and everything recorded (for a fresh start in tests).</summary>
        public static void Reset()
        {
            foreach (var activity in _activities.ToList())
            {
                Finish(activity);
            }
            _startedActivities.Clear();
            _sentBroadcasts.Clear();
            Application = null;
            Resources = new Resources();
            Assets = new AssetManager();
            PackageManager = new PackageManager();
            ActivityManager = new ActivityManager();
            AlarmManager = new AlarmManager();
            NotificationManager = new NotificationManager();
            InputMethodManager = new Android.Views.InputMethods.InputMethodManager();
            PendingIntent.Clear();
            Toast.Clear();
        }

        private static string LocalData()
        {
            var folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            return string.IsNullOrEmpty(folder) ? Path.GetTempPath() : folder;
        }
    }

    public class Application : ContextWrapper
    {
        public Application() : base(null)
        {
        }

        protected Application(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        /// <summary>The application context.</summary>
        public static Context Context => AppHost.Application;

        public virtual void OnCreate()
        {
        }
    }

    public enum Result
    {
        Canceled = 0,
        Ok = -1,
        FirstUser = 1,
    }

    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1,
        SingleTask = 2,
        SingleInstance = 3,
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public bool Exported { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public bool Exported { get; set; }
        public string Name { get; set; }
    }

    public class Service : ContextWrapper
    {
        public Service() : base(null)
        {
        }
    }

    public class Activity : ContextWrapper
    {
        private Window _window;

        public Activity() : base(null)
        {
        }

        protected Activity(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public Intent Intent { get; set; }

        public Application Application => AppHost.Application;

        public Window Window => _window ?? (_window = new Window(this));

        public LayoutInflater LayoutInflater => new LayoutInflater(this);

        public bool IsFinishing { get; private set; }

        /// <summary>True between OnResume and OnPause.</summary>
        public bool IsResumed { get; private set; }

        public Result ResultCode { get; private set; } = Result.Canceled;

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        public virtual void OnWindowFocusChanged(bool hasFocus)
        {
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        /// <summary>Delivers a result to OnActivityResult, as Android does when a started activity returns.</summary>
        public void DeliverActivityResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);

        public virtual void SetContentView(int layoutResId) => Window.SetContentView(layoutResId);

        public virtual void SetContentView(View view) => Window.SetContentView(view);

        public View FindViewById(int id) => Window.FindViewById(id);

        public T FindViewById<T>(int id) where T : View => Window.FindViewById<T>(id);

        /// <summary>Runs the action at once when on the UI thread, else posts it to the UI thread.</summary>
        public void RunOnUiThread(Action action)
        {
            if (Looper.MainLooper.IsCurrentThread)
            {
                action();
            }
            else
            {
                Looper.MainLooper.Post(action);
            }
        }

        public void RunOnUiThread(Java.Lang.IRunnable action) => RunOnUiThread(action.Run);

        /// <summary>
        /// The request code is ignored and no result ever comes back by itself here; Android calls
        /// OnActivityResult when the started activity finishes, while this stub needs
        /// DeliverActivityResult to be called.
        /// </summary>
        public void StartActivityForResult(Intent intent, int requestCode) => StartActivity(intent);

        public void SetResult(Result resultCode)
        {
            ResultCode = resultCode;
        }

        /// <summary>
        /// The lifecycle runs inside this call here (pause, stop, destroy), whereas on Android
        /// finish only schedules it for later.
        /// </summary>
        public virtual void Finish()
        {
            if (IsFinishing)
            {
                return;
            }
            IsFinishing = true;
            AppHost.Finish(this);
        }

        internal void PerformCreate(Bundle savedInstanceState) => OnCreate(savedInstanceState);

        internal void PerformStart() => OnStart();

        /// <summary>
        /// Focus is reported as gained right after each resume and never reported as lost, while
        /// Android reports focus changes separately from OnResume, in both directions.
        /// </summary>
        internal void PerformResume()
        {
            OnResume();
            IsResumed = true;
            OnWindowFocusChanged(true);
        }

        internal void PerformPause()
        {
            if (!IsResumed)
            {
                return;
            }
            IsResumed = false;
            OnPause();
        }

        internal void PerformStop() => OnStop();

        internal void PerformDestroy() => OnDestroy();
    }

    public enum Importance
    {
        Foreground = 100,
        ForegroundService = 125,
        Visible = 200,
        Perceptible = 230,
        Service = 300,
        Cached = 400,
        Gone = 1000,
    }

    public class ActivityManager : Java.Lang.Object
    {
        /// <summary>Foreground while an activity is resumed, cached otherwise.</summary>
        public static void GetMyMemoryState(RunningAppProcessInfo outState)
        {
            // Only two values arise here, Foreground or Cached; Android can report the others too.
            outState.Importance = AppHost.CurrentActivity?.IsResumed == true ? Importance.Foreground : Importance.Cached;
        }

        public class RunningAppProcessInfo : Java.Lang.Object
        {
            public Importance Importance;
        }
    }

    public enum AlarmType
    {
        RtcWakeup = 0,
        Rtc = 1,
        ElapsedRealtimeWakeup = 2,
        ElapsedRealtime = 3,
    }

    /// <summary>Keeps the alarms set; the host fires them (FireDue) when their time has come.</summary>
    public class AlarmManager : Java.Lang.Object
    {
        private readonly List<Alarm> _alarms = new List<Alarm>();

        public IReadOnlyList<Alarm> Alarms
        {
            get
            {
                lock (_alarms)
                {
                    return _alarms.ToList();
                }
            }
        }

        /// <summary>Sets an alarm; one set earlier with the same PendingIntent is replaced.</summary>
        public void Set(AlarmType type, long triggerAtMillis, PendingIntent operation)
        {
            lock (_alarms)
            {
                _alarms.RemoveAll(a => a.Operation.Equals(operation));
                _alarms.Add(new Alarm(type, triggerAtMillis, operation));
            }
        }

        public void Cancel(PendingIntent operation)
        {
            lock (_alarms)
            {
                _alarms.RemoveAll(a => a.Operation.Equals(operation));
            }
        }

        /// <summary>Sends (and removes) every RTC alarm due at the given time (now when null). Returns how many fired.</summary>
        public int FireDue(DateTimeOffset? now = null)
        {
            // Every alarm type is compared against Unix time, including the elapsed-realtime
            // types, which Android measures from boot; alarms also fire only when the host calls
            // FireDue.
            var millis = (now ?? DateTimeOffset.UtcNow).ToUnixTimeMilliseconds();
            List<Alarm> due;
            lock (_alarms)
            {
                due = _alarms.Where(a => a.TriggerAtMillis <= millis).OrderBy(a => a.TriggerAtMillis).ToList();
                _alarms.RemoveAll(due.Contains);
            }
            foreach (var alarm in due)
            {
                alarm.Operation.Send();
            }
            return due.Count;
        }

        public sealed class Alarm
        {
            public Alarm(AlarmType type, long triggerAtMillis, PendingIntent operation)
            {
                Type = type;
                TriggerAtMillis = triggerAtMillis;
                Operation = operation;
            }

            public AlarmType Type { get; }
            public long TriggerAtMillis { get; }
            public PendingIntent Operation { get; }
        }
    }

    [Flags]
    public enum PendingIntentFlags
    {
        OneShot = 0x40000000,
        NoCreate = 0x20000000,
        CancelCurrent = 0x10000000,
        UpdateCurrent = 0x8000000,
        Immutable = 0x4000000,
    }

    /// <summary>An intent to send later; the same kind, request code and intent (filterEquals) give the same PendingIntent.</summary>
    public sealed class PendingIntent : Java.Lang.Object
    {
        private static readonly List<PendingIntent> Known = new List<PendingIntent>();

        private PendingIntent(bool isActivity, Context context, int requestCode, Intent intent)
        {
            IsActivity = isActivity;
            Context = context;
            RequestCode = requestCode;
            Intent = intent;
        }

        public bool IsActivity { get; }
        public Context Context { get; }
        public int RequestCode { get; }
        public Intent Intent { get; private set; }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get(true, context, requestCode, intent, flags);

        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get(false, context, requestCode, intent, flags);

        /// <summary>Starts the activity or sends the broadcast.</summary>
        public void Send()
        {
            // OneShot is not enforced: a PendingIntent made with it can be sent any number of
            // times here, while Android allows only one send.
            if (IsActivity)
            {
                (AppHost.Application ?? Context).StartActivity(Intent);
            }
            else
            {
                (AppHost.Application ?? Context).SendBroadcast(Intent);
            }
        }

        internal static void Clear()
        {
            lock (Known)
            {
                Known.Clear();
            }
        }

        private static PendingIntent Get(bool isActivity, Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            lock (Known)
            {
                var existing = Known.FirstOrDefault(p => p.IsActivity == isActivity && p.RequestCode == requestCode && p.Intent.FilterEquals(intent));
                if (existing != null && (flags & PendingIntentFlags.CancelCurrent) != 0)
                {
                    Known.Remove(existing);
                    existing = null;
                }
                if (existing != null)
                {
                    if ((flags & PendingIntentFlags.UpdateCurrent) != 0)
                    {
                        existing.Intent = intent;
                    }
                    return existing;
                }
                if ((flags & PendingIntentFlags.NoCreate) != 0)
                {
                    return null;
                }
                var created = new PendingIntent(isActivity, context, requestCode, intent);
                Known.Add(created);
                return created;
            }
        }
    }

    [Flags]
    public enum NotificationDefaults
    {
        Sound = 1,
        Vibrate = 2,
        Lights = 4,
        All = -1,
    }

    public enum NotificationImportance
    {
        None = 0,
        Min = 1,
        Low = 2,
        Default = 3,
        High = 4,
    }

    public class Notification : Java.Lang.Object
    {
        public string ChannelId { get; internal set; }
        public string Title { get; internal set; }
        public string Text { get; internal set; }
        public int SmallIcon { get; internal set; }
        public Android.Graphics.Bitmap LargeIcon { get; internal set; }
        public PendingIntent ContentIntent { get; internal set; }
        public int Defaults { get; internal set; }
        public bool AutoCancel { get; internal set; }
    }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, Java.Lang.ICharSequence name, NotificationImportance importance)
        {
            Id = id;
            Name = name?.ToString();
            Importance = importance;
        }

        public string Id { get; }
        public string Name { get; }
        public NotificationImportance Importance { get; }
        public string Description { get; set; }
    }

    /// <summary>Keeps the notifications shown (by id) and the channels created.</summary>
    public class NotificationManager : Java.Lang.Object
    {
        private readonly Dictionary<int, Notification> _active = new Dictionary<int, Notification>();
        private readonly Dictionary<string, NotificationChannel> _channels = new Dictionary<string, NotificationChannel>();

        public IReadOnlyDictionary<int, Notification> ActiveNotifications
        {
            get
            {
                lock (_active)
                {
                    return new Dictionary<int, Notification>(_active);
                }
            }
        }

        public IReadOnlyCollection<NotificationChannel> Channels
        {
            get
            {
                lock (_active)
                {
                    return _channels.Values.ToList();
                }
            }
        }

        public void CreateNotificationChannel(NotificationChannel channel)
        {
            lock (_active)
            {
                _channels[channel.Id] = channel;
            }
        }

        /// <summary>
        /// The notification is recorded even when its channel was never created; Android 8 and
        /// later does not post such a notification.
        /// </summary>
        public void Notify(int id, Notification notification)
        {
            lock (_active)
            {
                _active[id] = notification;
            }
        }

        public void Cancel(int id)
        {
            lock (_active)
            {
                _active.Remove(id);
            }
        }

        public void CancelAll()
        {
            lock (_active)
            {
                _active.Clear();
            }
        }
    }
}
