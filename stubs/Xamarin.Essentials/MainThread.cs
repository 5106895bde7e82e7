// Stand-in for Xamarin.Essentials.MainThread (not the package). The Android host plugs its UI-thread
// dispatcher into Dispatcher; without one, the action runs at once on the calling thread.
using System;

namespace Xamarin.Essentials
{
    public static class MainThread
    {
        /// <summary>Posts an action to the host's UI thread; null when there is no host.</summary>
        public static Action<Action> Dispatcher { get; set; }

        /// <summary>Tells whether the caller runs on the host's UI thread; null when there is no host.</summary>
        public static Func<bool> IsDispatcherThread { get; set; }

        public static bool IsMainThread => IsDispatcherThread?.Invoke() ?? true;

        public static void BeginInvokeOnMainThread(Action action)
        {
            var dispatcher = Dispatcher;
            if (dispatcher != null)
                dispatcher(action);
            else
                action();
        }
    }
}
