/*
 * Answers device and app questions from shared code on Android. The constructor reads the version
 * name and build code from the package manager once, and the remaining members cover locale,
 * main-thread dispatch and delayed execution. PerformAfterDelay schedules a one-shot Java timer
 * whose task cancels that timer and then posts the action through InvokeOnMainThread, so delayed
 * actions end up on the UI thread. IsPad, NetworkActivityIndicatorVisibility and
 * SetIconBadgeNumber are fixed or empty here.
 */
using System;
using System.Threading;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Net;
using GALBERIX.Core;
using GALBERIX.Core.Json;
using AndroidX.Core.OS;
using OS = Android.OS;
using AppOS = Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Telephony;
using Android.OS;

namespace GALBERIX.Droid
{
    public class DeviceService : IDeviceService
    {
        private readonly Context _context;

        public DeviceService(Context context)
        {
            _context = context;

            // If the context or its package manager is null, packageInfo is null and the fallbacks
            // "0.0.0" and 0 apply.
            var packageInfo = _context?.PackageManager?.GetPackageInfo(_context.PackageName, 0);
            AppVersion = packageInfo?.VersionName ?? "0.0.0";

            // LongVersionCode exists from API 28 (P) on; older systems only offer the deprecated
            // int VersionCode, hence the warning suppression.
            if ((int) OS.Build.VERSION.SdkInt >= (int) OS.BuildVersionCodes.P)
            {
                BuildNumber = packageInfo?.LongVersionCode ?? 0;
            }
            else
            {
#pragma warning disable CS0618
                BuildNumber = packageInfo?.VersionCode ?? 0;
#pragma warning restore CS0618
            }
        }

        public bool IsPad => false;

        public string AppVersion { get; }
        public EdgeInsets SafeAreaInsets { get; set; }
        public bool NetworkActivityIndicatorVisibility { set { } }

        public long BuildNumber { get; }

        public string GetLocale()
        {
            // Reads the system configuration rather than the app's and takes the first preferred
            // locale as a BCP 47 tag such as "en-US".
            return ConfigurationCompat.GetLocales(Resources.System.Configuration).Get(0).ToLanguageTag();
        }

        /// <summary>
        /// The context passed to the constructor must be the MainActivity for this to post to the
        /// UI thread.
        /// </summary>
        public void InvokeOnMainThread(Action action)
        {
            (_context as MainActivity).RunOnUiThread(action);
        }

        /// <summary>
        /// The delay is in milliseconds, as Java Timer.Schedule expects. Each call creates its own
        /// timer, which its task cancels once it fires.
        /// </summary>
        public void PerformAfterDelay(Action action, long delay)
        {
            var timer = new Java.Util.Timer();
            timer.Schedule(new DelayedTask(() =>
            {
                timer.Cancel();
                InvokeOnMainThread(action);
            }), delay);
        }

        public void SetIconBadgeNumber(int number)
        {
        }

        private class DelayedTask : Java.Util.TimerTask
        {
            private readonly Action _action;

            public DelayedTask(Action action)
            {
                _action = action;
            }

            public override void Run()
            {
                _action?.Invoke();
            }
        }
    }
}
