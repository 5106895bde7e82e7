// Stand-in for the Xamarin.Android bindings of java.lang, java.util and java.io (no JVM here):
// plain .NET objects with only the members the Droid app uses.
using System;
using System.Globalization;
using System.Threading;
using Android.Runtime;

namespace Java.Lang
{
    public interface ICharSequence
    {
        int Length();
    }

    public interface IRunnable
    {
        void Run();
    }

    public class Object : IDisposable, IJavaObject
    {
        public Object()
        {
        }

        /// <summary>
        /// Always IntPtr.Zero in this stub; in Xamarin.Android it is the JNI reference to the
        /// object's Java peer.
        /// </summary>
        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
        }

        public IntPtr Handle => IntPtr.Zero;

        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }
            IsDisposed = true;
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public static implicit operator Object(string value) => value == null ? null : new String(value);
        /// <summary>
        /// Numbers and bools are boxed in the private Boxed class here, where Xamarin.Android
        /// creates the matching java.lang wrapper such as Java.Lang.Integer.
        /// </summary>
        public static implicit operator Object(int value) => new Boxed(value);
        public static implicit operator Object(long value) => new Boxed(value);
        public static implicit operator Object(double value) => new Boxed(value);
        public static implicit operator Object(float value) => new Boxed(value);
        public static implicit operator Object(bool value) => new Boxed(value);

        public static explicit operator float(Object value) => Convert.ToSingle(Unbox(value), CultureInfo.InvariantCulture);
        public static explicit operator int(Object value) => Convert.ToInt32(Unbox(value), CultureInfo.InvariantCulture);
        public static explicit operator double(Object value) => Convert.ToDouble(Unbox(value), CultureInfo.InvariantCulture);
        public static explicit operator string(Object value) => value?.ToString();

        /// <summary>The .NET value a boxed Java object carries (the object itself otherwise).</summary>
        public static object Unbox(object value)
        {
            switch (value)
            {
                case Boxed b: return b.Value;
                case String s: return s.ToString();
                default: return value;
            }
        }

        public static Object Box(object value)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return o;
                case string s: return new String(s);
                default: return new Boxed(value);
            }
        }

        private sealed class Boxed : Object
        {
            public Boxed(object value)
            {
                Value = value;
            }

            public object Value { get; }

            public override string ToString() => Convert.ToString(Value, CultureInfo.InvariantCulture);
            public override bool Equals(object obj) => obj is Boxed b ? Equals(Value, b.Value) : Equals(Value, obj);
            public override int GetHashCode() => Value.GetHashCode();
        }
    }

    public sealed class String : Object, ICharSequence
    {
        private readonly string _value;

        public String(string value)
        {
            _value = value ?? string.Empty;
        }

        public int Length() => _value.Length;

        public override string ToString() => _value;
        public override bool Equals(object obj) => obj is String s ? s._value == _value : obj is string t && t == _value;
        public override int GetHashCode() => _value.GetHashCode();
    }

    public class Runnable : Object, IRunnable
    {
        private readonly Action _action;

        public Runnable(Action action)
        {
            _action = action;
        }

        public virtual void Run()
        {
            _action?.Invoke();
        }
    }
}

namespace Java.Util
{
    public class Locale : Java.Lang.Object
    {
        private readonly CultureInfo _culture;

        public Locale(CultureInfo culture)
        {
            _culture = culture;
        }

        public static Locale Default => new Locale(CultureInfo.CurrentCulture);

        public string ToLanguageTag() => string.IsNullOrEmpty(_culture.Name) ? "en-US" : _culture.Name;
        public override string ToString() => ToLanguageTag().Replace('-', '_');
    }

    public abstract class TimerTask : Java.Lang.Object, Java.Lang.IRunnable
    {
        internal volatile bool Cancelled;

        public abstract void Run();

        /// <summary>
        /// Returns true on the first call even if the task was never scheduled or has already run;
        /// java.util.TimerTask.cancel returns false in those cases.
        /// </summary>
        public virtual bool Cancel()
        {
            var was = !Cancelled;
            Cancelled = true;
            return was;
        }
    }

    /// <summary>Runs its tasks on a background thread after their delay, as java.util.Timer does.</summary>
    public class Timer : Java.Lang.Object
    {
        private readonly object _lock = new object();
        private readonly System.Collections.Generic.List<System.Threading.Timer> _timers = new System.Collections.Generic.List<System.Threading.Timer>();
        private bool _cancelled;

        /// <summary>
        /// Unlike java.util.Timer, a negative delay counts as zero rather than throwing, a task may
        /// be scheduled twice, and tasks run on thread-pool timers that may overlap instead of one
        /// after another on one thread.
        /// </summary>
        public void Schedule(TimerTask task, long delay)
        {
            lock (_lock)
            {
                if (_cancelled)
                {
                    throw new InvalidOperationException("Timer already cancelled.");
                }
                System.Threading.Timer timer = null;
                timer = new System.Threading.Timer(_ =>
                {
                    lock (_lock)
                    {
                        _timers.Remove(timer);
                        if (_cancelled)
                        {
                            return;
                        }
                    }
                    timer.Dispose();
                    if (!task.Cancelled)
                    {
                        task.Run();
                    }
                }, null, Timeout.Infinite, Timeout.Infinite);
                _timers.Add(timer);
                timer.Change(Math.Max(0, delay), Timeout.Infinite);
            }
        }

        public void Cancel()
        {
            lock (_lock)
            {
                _cancelled = true;
                foreach (var timer in _timers)
                {
                    timer.Dispose();
                }
                _timers.Clear();
            }
        }
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path)
        {
            Path = path;
        }

        public string Path { get; }
        public string AbsolutePath => System.IO.Path.GetFullPath(Path);
        public bool Exists() => System.IO.File.Exists(Path) || System.IO.Directory.Exists(Path);
        public override string ToString() => Path;
    }
}
