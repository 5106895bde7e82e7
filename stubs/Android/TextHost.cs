// Stand-in host (not Android): it does Android's part of running the app and no more. It creates the
// application, starts the activity marked MainLauncher, runs the UI loop on its own thread (with the
// SynchronizationContext and Xamarin.Essentials dispatcher an app's code expects there), and shows the
// screen as text. Commands, one a line: screen, tap <id-name|text>, type <id-name> <text>, back, quit.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Android.App;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.Host
{
    public sealed class TextHost : IDisposable
    {
        private readonly Thread _ui;
        private readonly CancellationTokenSource _stop = new CancellationTokenSource();
        private readonly ManualResetEventSlim _started = new ManualResetEventSlim();
        private int _toastsSeen;

        /// <summary>How long the UI must stay quiet before a command is taken as done.</summary>
        public TimeSpan Quiet { get; set; } = TimeSpan.FromMilliseconds(800);

        /// <summary>The longest a command may keep the UI busy.</summary>
        public TimeSpan Longest { get; set; } = TimeSpan.FromSeconds(20);

        /// <summary>Errors of the app's posted work, newest last.</summary>
        public List<Exception> Errors { get; } = new List<Exception>();

        /// <summary>Starts the UI thread, the application and the main launcher activity.</summary>
        public TextHost(Type activityType = null)
        {
            Looper.MainLooper.UnhandledException += (sender, e) => Errors.Add(e);
            _ui = new Thread(() =>
            {
                Looper.MainLooper.BindToCurrentThread();
                SynchronizationContext.SetSynchronizationContext(new LooperContext());
                _started.Set();
                Looper.MainLooper.Run(_stop.Token);
            }) { IsBackground = true, Name = "UI" };
            _ui.Start();
            _started.Wait();
            Xamarin.Essentials.MainThread.Dispatcher = action =>
            {
                if (Looper.MainLooper.IsCurrentThread)
                    action();
                else
                    Looper.MainLooper.Post(action);
            };
            OnUi(() =>
            {
                AppHost.StartApplication();
                AppHost.Launch(activityType ?? AppHost.FindMainLauncher() ?? throw new InvalidOperationException("No activity is marked MainLauncher."));
            });
            Settle();
        }

        public Activity Activity => AppHost.CurrentActivity;

        /// <summary>Runs work on the UI thread and waits for it.</summary>
        public T OnUi<T>(Func<T> work)
        {
            if (Looper.MainLooper.IsCurrentThread)
                return work();
            T result = default;
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Looper.MainLooper.Post(() =>
                {
                    try { result = work(); }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            if (error != null)
                throw new InvalidOperationException(error.Message, error);
            return result;
        }

        public void OnUi(Action work) => OnUi(() => { work(); return true; });

        /// <summary>Waits until the UI has had nothing to do for <see cref="Quiet"/> (at most <see cref="Longest"/>).</summary>
        public void Settle()
        {
            var until = DateTime.UtcNow + Longest;
            var quietSince = DateTime.UtcNow;
            string last = null;
            while (DateTime.UtcNow < until)
            {
                Thread.Sleep(50);
                // A running clock (hh:mm:ss) is no work left to wait for.
                string now = System.Text.RegularExpressions.Regex.Replace(OnUi(() => Screen()), @"\d+:\d\d:\d\d", "h:mm:ss");
                if (now != last)
                {
                    last = now;
                    quietSince = DateTime.UtcNow;
                }
                else if (DateTime.UtcNow - quietSince >= Quiet)
                    return;
            }
        }

        /// <summary>Waits until the screen shows the text (true), or gives up after <see cref="Longest"/>.</summary>
        public bool WaitFor(string text)
        {
            var until = DateTime.UtcNow + Longest;
            while (DateTime.UtcNow < until)
            {
                if (OnUi(() => Screen()).Contains(text))
                    return true;
                Thread.Sleep(50);
            }
            return false;
        }

        /// <summary>Takes one command line and gives what the user sees after it.</summary>
        public string Do(string line)
        {
            var parts = (line ?? "").Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
                return "";
            _toastsSeen = Toast.Shown.Count;
            try
            {
                switch (parts[0])
                {
                    case "screen":
                        return OnUi(() => Screen());
                    case "tap" when parts.Length > 1:
                        string what = line.Trim().Substring(4).Trim();
                        if (!OnUi(() => Tap(what)))
                            return "nothing to tap: " + what;
                        break;
                    case "type" when parts.Length > 1:
                        string text = parts.Length > 2 ? parts[2] : "";
                        if (!OnUi(() => Type(parts[1], text)))
                            return "no text field: " + parts[1];
                        break;
                    case "back":
                        OnUi(() => AppHost.Back());
                        break;
                    default:
                        return "commands: screen, tap <id-name|text>, type <id-name> <text>, back, quit";
                }
            }
            catch (Exception e)
            {
                return "error: " + (e.InnerException ?? e).Message;
            }
            Settle();
            return OnUi(() => Screen());
        }

        /// <summary>The visible views, one a line: id name, class, text and value; then the messages since the last command.</summary>
        public string Screen()
        {
            var sb = new StringBuilder();
            var root = Activity?.Window.DecorView;
            if (root != null)
                Print(root, 0, sb);
            foreach (var toast in Toast.Shown.Skip(_toastsSeen))
                sb.Append("toast: ").AppendLine(toast.Text);
            return sb.ToString();
        }

        private static void Print(View view, int depth, StringBuilder sb)
        {
            if (view.Visibility != ViewStates.Visible)
                return;
            string name = view.Id > 0 ? ResourceRegistry.GetName(view.Id) : null;
            string text = (view as TextView)?.Text;
            string value = Value(view);
            bool shown = name != null || !string.IsNullOrEmpty(text) || value != null;
            if (shown)
            {
                sb.Append(' ', depth * 2);
                if (name != null)
                    sb.Append('#').Append(name).Append(' ');
                sb.Append(view.GetType().Name);
                if (!string.IsNullOrEmpty(text))
                    sb.Append(" \"").Append(text.Replace("\n", "\\n")).Append('"');
                if (value != null)
                    sb.Append(' ').Append(value);
                if (!view.Enabled)
                    sb.Append(" (disabled)");
                sb.AppendLine();
            }
            if (view is ViewGroup group)
                for (int i = 0; i < group.ChildCount; i++)
                    Print(group.GetChildAt(i), shown ? depth + 1 : depth, sb);
        }

        private static string Value(View view)
        {
            switch (view)
            {
                case ProgressBar bar:
                    return "[" + bar.Progress + "/" + bar.Max + "]";
                case ViewGroup slider when slider.GetType().GetProperty("Value")?.PropertyType == typeof(double):
                    var t = slider.GetType();
                    return string.Format(System.Globalization.CultureInfo.InvariantCulture, "[{0} of {1}..{2}]", t.GetProperty("Value").GetValue(slider), t.GetProperty("MinValue")?.GetValue(slider), t.GetProperty("MaxValue")?.GetValue(slider));
                default:
                    return view.Selected ? "[selected]" : null;
            }
        }

        /// <summary>Clicks the first visible view with that id name, else with that text (or its nearest clickable parent).</summary>
        public bool Tap(string what)
        {
            var view = Find(v => v.Id > 0 && ResourceRegistry.GetName(v.Id) == what) ?? Find(v => (v as TextView)?.Text == what);
            for (var v = view; v != null; v = v.Parent as View)
                if (v.Enabled && v.Clickable && v.PerformClick())
                    return true;
            return false;
        }

        /// <summary>Types into the visible text field with that id name.</summary>
        public bool Type(string idName, string text)
        {
            if (!(Find(v => v is EditText && v.Id > 0 && ResourceRegistry.GetName(v.Id) == idName) is EditText field))
                return Slide(Find(v => v.Id > 0 && ResourceRegistry.GetName(v.Id) == idName), text);
            field.Text = text;
            return true;
        }

        /// <summary>Moves a slider (a view with a numeric Value, or a range with SetSelection(min, max)) as a finger would.</summary>
        private static bool Slide(View view, string text)
        {
            var numbers = text.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var range = view?.GetType().GetMethod("SetSelection", new[] { typeof(int), typeof(int) });
            var value = view?.GetType().GetProperty("Value");
            if (view == null || !view.Enabled)
                return false;
            if (range != null && numbers.Length == 2)
                range.Invoke(view, new object[] { int.Parse(numbers[0]), int.Parse(numbers[1]) });
            else if (value != null && value.CanWrite && numbers.Length == 1 && value.PropertyType == typeof(double))
                value.SetValue(view, double.Parse(numbers[0], System.Globalization.CultureInfo.InvariantCulture));
            else
                return false;
            return true;
        }

        private View Find(Func<View, bool> match)
        {
            var found = new List<View>();
            Walk(Activity?.Window.DecorView, match, found);
            // The last match is on top: popups are added after the page.
            return found.LastOrDefault();
        }

        private static void Walk(View view, Func<View, bool> match, List<View> found)
        {
            if (view == null || view.Visibility != ViewStates.Visible)
                return;
            if (match(view))
                found.Add(view);
            if (view is ViewGroup group)
                for (int i = 0; i < group.ChildCount; i++)
                    Walk(group.GetChildAt(i), match, found);
        }

        /// <summary>Reads commands from input until "quit" or its end, writing each screen to output.</summary>
        public void Run(TextReader input, TextWriter output)
        {
            output.Write(OnUi(() => Screen()));
            string line;
            while ((line = input.ReadLine()) != null && line.Trim() != "quit")
            {
                output.Write(Do(line));
                output.WriteLine("--");
                output.Flush();
            }
        }

        public void Dispose()
        {
            _stop.Cancel();
            _ui.Join(TimeSpan.FromSeconds(5));
            Xamarin.Essentials.MainThread.Dispatcher = null;
        }

        /// <summary>Awaits resume on the UI loop, as on Android's main thread.</summary>
        private sealed class LooperContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => Looper.MainLooper.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state)
            {
                if (Looper.MainLooper.IsCurrentThread)
                    d(state);
                else
                    Looper.MainLooper.Post(() => d(state));
            }

            public override SynchronizationContext CreateCopy() => this;
        }
    }
}
