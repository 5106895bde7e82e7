// Stand-in for Android.Runtime and Android.OS (Xamarin.Android binding names): no device here.
// Looper.MainLooper is the app's single UI thread: a queue of work that the host runs
// (RunPending, RunUntilIdle or Run(CancellationToken)); Handler, View.Post and
// Activity.RunOnUiThread put work on it.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Android.Runtime
{
    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }

    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2,
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers;
        public bool Conditional;
    }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public bool DoNotGenerateAcw { get; set; }
    }
}

namespace Android.OS
{
    /// <summary>
    /// The UI thread's message queue. The thread that runs it (Run, RunPending or RunUntilIdle)
    /// becomes the UI thread; work posted from any thread runs there, in the order posted
    /// (delayed work when its time has come).
    /// </summary>
    public sealed class Looper
    {
        private readonly object _lock = new object();
        private readonly List<Entry> _queue = new List<Entry>();
        private readonly Stopwatch _clock = Stopwatch.StartNew();
        private long _sequence;
        private Thread _thread;

        private Looper()
        {
        }

        public static Looper MainLooper { get; } = new Looper();

        /// <summary>The main looper when called on the UI thread, else null (as in Android for threads without a looper).</summary>
        public static Looper MyLooper() => MainLooper.IsCurrentThread ? MainLooper : null;

        /// <summary>The UI thread; null until a thread runs the queue or calls <see cref="BindToCurrentThread"/>.</summary>
        public Thread Thread => _thread;

        public bool IsCurrentThread => _thread != null && _thread == System.Threading.Thread.CurrentThread;

        /// <summary>Number of items waiting (due or not).</summary>
        public int PendingCount
        {
            get
            {
                lock (_lock)
                {
                    return _queue.Count;
                }
            }
        }

        /// <summary>Unhandled exceptions of posted work go here; when nobody listens they propagate to the runner.</summary>
        public event EventHandler<Exception> UnhandledException;

        /// <summary>Makes the calling thread the UI thread.</summary>
        public void BindToCurrentThread()
        {
            _thread = System.Threading.Thread.CurrentThread;
        }

        public void Post(Action action) => PostDelayed(action, 0);

        public void PostDelayed(Action action, long delayMillis)
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }
            lock (_lock)
            {
                var entry = new Entry(action, _clock.ElapsedMilliseconds + Math.Max(0, delayMillis), _sequence++);
                var index = _queue.FindIndex(e => e.Due > entry.Due);
                if (index < 0)
                {
                    _queue.Add(entry);
                }
                else
                {
                    _queue.Insert(index, entry);
                }
                Monitor.PulseAll(_lock);
            }
        }

        /// <summary>Removes posted work that has not run yet (all of it when action is null).</summary>
        public void RemoveCallbacks(Action action)
        {
            lock (_lock)
            {
                _queue.RemoveAll(e => action == null || e.Action == action);
            }
        }

        /// <summary>Runs on the calling thread every item that is due now, also those posted while running. Returns how many ran.</summary>
        public int RunPending()
        {
            BindToCurrentThread();
            var count = 0;
            while (TryTakeDue(out var entry))
            {
                Execute(entry);
                count++;
            }
            return count;
        }

        /// <summary>
        /// Runs due work until nothing is due, waiting for delayed work that falls due within
        /// <paramref name="maxWait"/>. Returns how many items ran.
        /// </summary>
        public int RunUntilIdle(TimeSpan maxWait)
        {
            BindToCurrentThread();
            var count = 0;
            var deadline = _clock.ElapsedMilliseconds + (long)maxWait.TotalMilliseconds;
            while (true)
            {
                count += RunPending();
                lock (_lock)
                {
                    if (_queue.Count == 0 || _queue[0].Due > deadline)
                    {
                        return count;
                    }
                    var wait = _queue[0].Due - _clock.ElapsedMilliseconds;
                    if (wait > 0)
                    {
                        Monitor.Wait(_lock, (int)Math.Min(wait, int.MaxValue));
                    }
                }
            }
        }

        /// <summary>Runs the queue on the calling thread until the token is cancelled.</summary>
        public void Run(CancellationToken cancellationToken)
        {
            BindToCurrentThread();
            using (cancellationToken.Register(() =>
            {
                lock (_lock)
                {
                    Monitor.PulseAll(_lock);
                }
            }))
            {
                while (!cancellationToken.IsCancellationRequested)
                {
                    RunPending();
                    lock (_lock)
                    {
                        if (cancellationToken.IsCancellationRequested)
                        {
                            break;
                        }
                        var wait = _queue.Count == 0 ? Timeout.Infinite : (int)Math.Max(0, Math.Min(_queue[0].Due - _clock.ElapsedMilliseconds, int.MaxValue));
                        if (wait != 0)
                        {
                            Monitor.Wait(_lock, wait);
                        }
                    }
                }
            }
        }

        private bool TryTakeDue(out Entry entry)
        {
            lock (_lock)
            {
                if (_queue.Count > 0 && _queue[0].Due <= _clock.ElapsedMilliseconds)
                {
                    entry = _queue[0];
                    _queue.RemoveAt(0);
                    return true;
                }
            }
            entry = null;
            return false;
        }

        private void Execute(Entry entry)
        {
            try
            {
                entry.Action();
            }
            catch (Exception e) when (UnhandledException != null)
            {
                UnhandledException(this, e);
            }
        }

        private sealed class Entry
        {
            public Entry(Action action, long due, long sequence)
            {
                Action = action;
                Due = due;
                Sequence = sequence;
            }

            public Action Action { get; }
            public long Due { get; }
            public long Sequence { get; }
        }
    }

    public class Handler : Java.Lang.Object
    {
        public Handler() : this(Looper.MainLooper)
        {
        }

        public Handler(Looper looper)
        {
            Looper = looper ?? Looper.MainLooper;
        }

        public Looper Looper { get; }

        public bool Post(Action action)
        {
            Looper.Post(action);
            return true;
        }

        public bool Post(Java.Lang.IRunnable runnable) => Post(runnable.Run);

        public bool PostDelayed(Action action, long delayMillis)
        {
            Looper.PostDelayed(action, delayMillis);
            return true;
        }

        public void RemoveCallbacks(Action action) => Looper.RemoveCallbacks(action);
    }

    public class Bundle : Java.Lang.Object
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public ICollection<string> KeySet() => _values.Keys;
        public bool ContainsKey(string key) => _values.ContainsKey(key);
        public void PutString(string key, string value) => _values[key] = value;
        public void PutInt(string key, int value) => _values[key] = value;
        public int GetInt(string key) => _values.TryGetValue(key, out var v) && v is int i ? i : 0;
        internal void Put(string key, object value) => _values[key] = value;
        public string GetString(string key) => _values.TryGetValue(key, out var v) ? v as string : null;
        public object Get(string key) => _values.TryGetValue(key, out var v) ? v : null;
    }

    public enum BuildVersionCodes
    {
        Lollipop = 21,
        M = 23,
        N = 24,
        O = 26,
        P = 28,
        Q = 29,
        R = 30,
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>The API level the stand-in acts as.</summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.R;
        }
    }
}
