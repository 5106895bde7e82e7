// Stand-in for Android.Content and Android.Content.PM (Xamarin.Android binding names): one app in
// this process, no other apps installed; started activities and sent broadcasts are recorded for
// the host (Android.App.AppHost).
using System;
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.Util;

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public const string ActivityService = "activity";
        public const string AlarmService = "alarm";
        public const string InputMethodService = "input_method";
        public const string LayoutInflaterService = "layout_inflater";
        public const string NotificationService = "notification";

        public virtual Resources Resources => AppHost.Resources;
        public virtual AssetManager Assets => AppHost.Assets;
        public virtual PackageManager PackageManager => AppHost.PackageManager;
        public virtual string PackageName => AppHost.PackageName;
        public virtual Context ApplicationContext => AppHost.Application ?? this;
        public virtual Java.IO.File FilesDir
        {
            get
            {
                Directory.CreateDirectory(AppHost.FilesDirectory);
                return new Java.IO.File(AppHost.FilesDirectory);
            }
        }

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case ActivityService: return AppHost.ActivityManager;
                case AlarmService: return AppHost.AlarmManager;
                case NotificationService: return AppHost.NotificationManager;
                case InputMethodService: return AppHost.InputMethodManager;
                case LayoutInflaterService: return new Android.Views.LayoutInflater(this);
                default: return null;
            }
        }

        public string GetString(int resId) => Resources.GetString(resId);

        public string GetString(int resId, params object[] formatArgs) => Resources.GetString(resId, formatArgs);

        public TypedArray ObtainStyledAttributes(IAttributeSet set, int[] attrs) => new TypedArray(set, attrs);

        public virtual void StartActivity(Intent intent) => AppHost.StartActivity(this, intent);

        public virtual void SendBroadcast(Intent intent) => AppHost.SendBroadcast(this, intent);
    }

    public class ContextWrapper : Context
    {
        private Context _base;

        public ContextWrapper(Context baseContext)
        {
            _base = baseContext;
        }

        protected ContextWrapper(IntPtr handle, Android.Runtime.JniHandleOwnership transfer)
        {
        }

        public Context BaseContext => _base;

        /// <summary>Gives the wrapper its base context (done by AppHost when it creates an application or activity).</summary>
        protected internal void AttachBaseContext(Context baseContext)
        {
            _base = baseContext;
        }
    }

    [Flags]
    public enum ActivityFlags
    {
        NewTask = 0x10000000,
        ClearTop = 0x4000000,
        SingleTop = 0x20000000,
        NewDocument = 0x80000,
    }

    public class ActivityNotFoundException : Exception
    {
        public ActivityNotFoundException(string message) : base(message)
        {
        }
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraTitle = "android.intent.extra.TITLE";

        private readonly Android.OS.Bundle _extras = new Android.OS.Bundle();

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        /// <summary>
        /// The packageContext argument is ignored in this stub, so only the class is kept.
        /// Android's constructor takes the component's package name from that context.
        /// </summary>
        public Intent(Context packageContext, Type type)
        {
            ComponentType = type;
        }

        public string Action { get; set; }
        /// <summary>The activity, receiver or service class the intent names (explicit intents).</summary>
        public Type ComponentType { get; private set; }
        public ActivityFlags Flags { get; set; }
        public string Package { get; private set; }
        public string Type { get; private set; }
        public Android.OS.Bundle Extras => _extras.KeySet().Count == 0 ? null : _extras;

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        /// <summary>
        /// As with the constructor, packageContext is ignored here. Android builds the component
        /// name from the context's package.
        /// </summary>
        public Intent SetClass(Context packageContext, Type type)
        {
            ComponentType = type;
            return this;
        }

        public Intent SetPackage(string packageName)
        {
            Package = packageName;
            return this;
        }

        public Intent SetType(string type)
        {
            Type = type;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            _extras.PutString(name, value);
            return this;
        }

        public Intent PutExtra(string name, int value)
        {
            _extras.Put(name, value);
            return this;
        }

        public Intent PutExtra(string name, bool value)
        {
            _extras.Put(name, value);
            return this;
        }

        public Intent PutExtra(string name, Intent value)
        {
            _extras.Put(name, value);
            return this;
        }

        /// <summary>
        /// Any stored value is turned into text with ToString, so an int extra of 5 gives "5".
        /// Android's getStringExtra gives null when the extra under that name is not a string.
        /// </summary>
        public string GetStringExtra(string name) => _extras.Get(name)?.ToString();

        public int GetIntExtra(string name, int defaultValue) => _extras.Get(name) is int i ? i : defaultValue;

        public static Intent CreateChooser(Intent target, string title)
        {
            var chooser = new Intent(ActionChooser);
            chooser.PutExtra(ExtraIntent, target);
            chooser.PutExtra(ExtraTitle, title);
            return chooser;
        }

        /// <summary>Same action, class, package, type (as Android's filterEquals; extras aside).</summary>
        public bool FilterEquals(Intent other) =>
            other != null && Action == other.Action && ComponentType == other.ComponentType && Package == other.Package && Type == other.Type;

        public override string ToString() => $"Intent {{ act={Action} cmp={ComponentType?.FullName} pkg={Package} typ={Type} }}";
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
        public string Label { get; set; }
        public string Name { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string DataScheme { get; set; }
        public int Priority { get; set; }
    }
}

namespace Android.Content.PM
{
    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName;
        public string VersionName;
        public int VersionCode;

        public long LongVersionCode => VersionCode;
    }

    public class PackageManager : Java.Lang.Object
    {
        /// <summary>Knows the app's own package only; its version comes from the app's entry assembly.</summary>
        public PackageInfo GetPackageInfo(string packageName, int flags)
        {
            // The flags argument is ignored, so the result carries only name and version. Android
            // also fills in the activities, permissions or signatures that the flags ask for.
            if (packageName != AppHost.PackageName)
            {
                throw new NameNotFoundException(packageName);
            }
            var version = (System.Reflection.Assembly.GetEntryAssembly() ?? typeof(PackageManager).Assembly).GetName().Version ?? new Version(1, 0);
            return new PackageInfo
            {
                PackageName = packageName,
                VersionName = $"{version.Major}.{version.Minor}.{Math.Max(0, version.Build)}",
                VersionCode = Math.Max(1, version.Revision),
            };
        }

        public class NameNotFoundException : Exception
        {
            public NameNotFoundException(string name) : base(name)
            {
            }
        }
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1,
        SensorLandscape = 6,
        SensorPortrait = 7,
    }

    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400,
        KeyboardHidden = 0x20,
    }
}
