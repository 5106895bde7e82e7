// Stand-in host (not Android): it does Android's part of running the app and no more. It creates the
// application, starts the activity marked MainLauncher, runs the UI loop on its own thread (with the
// SynchronizationContext and Xamarin.Essentials dispatcher an app's code expects there), and shows the
// screen as text. Commands, one a line: screen, tap <id-name|text|<picture>>[@N | @ <text near it>],
// drag <from> <to> (each named as for tap), type <id-name> <text>, back, quit; and what the system does:
// alarms (the alarms set), fire <days> (the clock moves on; due alarms go off), push <title> | <body> (a push
// message reaches the app's messaging service).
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
        private int _supportSeen;
        private int _browserSeen;
        private ViewGroup _fingerOwner;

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
            Xamarin.Essentials.MainThread.IsDispatcherThread = () => Looper.MainLooper.IsCurrentThread;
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
            _supportSeen = HelpshiftApi.HelpshiftSupport.Shown.Count;
            _browserSeen = Xamarin.Essentials.Browser.Shown.Count;
            try
            {
                switch (parts[0])
                {
                    case "screen":
                        return OnUi(() => Screen());
                    case "tap" when parts.Length > 1:
                        string what = line.Trim().Substring(4).Trim();
                        if (!OnUi(() => Tap(what)))
                            return "nothing to tap: " + what + Environment.NewLine;
                        break;
                    case "drag" when parts.Length > 2:
                        string fromTo = line.Trim().Substring(5).Trim();
                        if (!Drag(fromTo))
                            return "nothing to drag: " + fromTo + Environment.NewLine;
                        break;
                    case "type" when parts.Length > 1:
                        string text = parts.Length > 2 ? parts[2] : "";
                        if (!OnUi(() => Type(parts[1], text)))
                            return "no text field: " + parts[1] + Environment.NewLine;
                        break;
                    case "back":
                        OnUi(() => AppHost.Back());
                        break;
                    case "alarms":
                        return OnUi(() => Alarms());
                    case "fire":
                        double days = parts.Length > 1 ? double.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture) : 0;
                        OnUi(() => AppHost.AlarmManager.FireDue(DateTimeOffset.UtcNow.AddDays(days)));
                        break;
                    case "push" when parts.Length > 1:
                        var message = line.Trim().Substring(5).Split('|', 2);
                        OnUi(() => Push(message[0].Trim(), message.Length > 1 ? message[1].Trim() : null));
                        break;
                    default:
                        return "commands: screen, tap <id-name|text|<picture>>[@N | @ <text near it>], drag <from> <to> (each as for tap), type <id-name> <text>, back, alarms, fire <days>, push <title> | <body>, quit" + Environment.NewLine;
                }
            }
            catch (Exception e)
            {
                return "error: " + (e.InnerException ?? e).Message + Environment.NewLine;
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
            // The support SDK opens its own screens over the app: what it was asked to show.
            foreach (var (faq, config) in HelpshiftApi.HelpshiftSupport.Shown.Skip(_supportSeen))
                sb.Append("support: ").Append(faq == null ? "FAQs" : "FAQ " + faq)
                    .Append(config?.CustomMetadata == null ? "" : " {" + string.Join(", ", config.CustomMetadata.Metadata.Select(m => m.Key + ": " + m.Value)) + "} tags " + string.Join(",", config.CustomMetadata.Tags))
                    .AppendLine();
            foreach (var uri in Xamarin.Essentials.Browser.Shown.Skip(_browserSeen))
                sb.Append("browser: ").AppendLine(uri);
            return sb.ToString();
        }

        /// <summary>The alarms set with the system, soonest first: local time and the extras of what each one sends.</summary>
        public string Alarms()
        {
            var sb = new StringBuilder();
            foreach (var alarm in AppHost.AlarmManager.Alarms.OrderBy(a => a.TriggerAtMillis))
            {
                var extras = alarm.Operation.Intent.Extras;
                sb.Append("alarm: ").Append(DateTimeOffset.FromUnixTimeMilliseconds(alarm.TriggerAtMillis).ToLocalTime().ToString("yyyy-MM-dd HH:mm"))
                    .Append(' ').AppendLine(extras == null ? "" : string.Join(", ", extras.KeySet().Select(k => k + "=" + extras.Get(k))));
            }
            return sb.Length == 0 ? "no alarms\n" : sb.ToString();
        }

        /// <summary>Delivers a push message with a notification part to the app's FirebaseMessagingService.</summary>
        public void Push(string title, string body)
        {
            var type = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(a => a.GetTypes())
                .FirstOrDefault(t => typeof(Firebase.Messaging.FirebaseMessagingService).IsAssignableFrom(t) && t != typeof(Firebase.Messaging.FirebaseMessagingService))
                ?? throw new InvalidOperationException("The app has no messaging service.");
            var service = (Firebase.Messaging.FirebaseMessagingService)Activator.CreateInstance(type);
            service.OnMessageReceived(new Firebase.Messaging.RemoteMessage(null, title, body ?? ""));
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
                case Android.Webkit.WebView web when web.Data != null:
                    // A web view shows its page: its text, without markup, styles and scripts.
                    var page = System.Text.RegularExpressions.Regex.Replace(web.Data, "(?s)<(style|script)[^>]*>.*?</\\1>|<[^>]*>", " ");
                    return "[" + System.Text.RegularExpressions.Regex.Replace(System.Net.WebUtility.HtmlDecode(page), "\\s+", " ").Trim() + "]";
                // A picture shows its name (and its transparency when it is faded).
                case View pictured when Picture(pictured) != null:
                    return "<" + Picture(pictured) + (pictured.Alpha < 1f ? ", alpha " + pictured.Alpha.ToString(System.Globalization.CultureInfo.InvariantCulture) : "") + ">" + (view.Selected ? " [selected]" : "");
                case Microcharts.Droid.ChartView chart when chart.Chart != null:
                    return "[" + string.Join(", ", chart.Chart.Entries.Select(e => e.Label + " " + e.ValueLabel)) + "]";
                case ViewGroup slider when slider.GetType().GetProperty("Value")?.PropertyType == typeof(double):
                    var t = slider.GetType();
                    return string.Format(System.Globalization.CultureInfo.InvariantCulture, "[{0} of {1}..{2}]", t.GetProperty("Value").GetValue(slider), t.GetProperty("MinValue")?.GetValue(slider), t.GetProperty("MaxValue")?.GetValue(slider));
                default:
                    return view.Selected ? "[selected]" : null;
            }
        }

        /// <summary>
        /// Clicks the visible view with that id name, else with that text, else showing that picture (or its nearest
        /// clickable parent). "what@N" takes the N-th such view from the top; "what @ text" the one nearest to a view
        /// showing that text (e.g. the button in that row). A view that nothing clicks is touched at its centre.
        /// </summary>
        public bool Tap(string what)
        {
            var found = Targets(what, out bool byId);
            if (found.Count == 0)
                return false;
            // An id names one view: the top one. The top one with a text or picture may take no tap (e.g. the same
            // text in a neighbouring page's list): the next one below that does.
            foreach (var view in byId ? found.Take(1) : found)
                if (Click(view))
                    return true;
            return !Clickable(found[0]) && Touch(found[0]);
        }

        /// <summary>The visible views that "what" names as tap takes it, the top one first (none: empty); byId when it named an id.</summary>
        private List<View> Targets(string what, out bool byId)
        {
            string scope = null;
            int n = 0, at = what.IndexOf(" @ ", StringComparison.Ordinal);
            if (at > 0)
            {
                scope = what.Substring(at + 3).Trim();
                what = what.Substring(0, at).Trim();
            }
            else if ((at = what.LastIndexOf('@')) > 0 && int.TryParse(what.Substring(at + 1), out n))
                what = what.Substring(0, at);
            string picture = what.Trim('<', '>');
            Func<View, bool>[] matches =
            {
                v => v.Id > 0 && ResourceRegistry.GetName(v.Id) == what,
                v => (v as TextView)?.Text == what,
                v => Picture(v) == picture,
            };
            foreach (var match in matches)
            {
                var found = new List<View>();
                Walk(Activity?.Window.DecorView, match, found);
                if (n > 0)
                    found = found.Skip(n - 1).Take(1).ToList();
                else
                    found.Reverse();
                if (scope != null)
                    found = found.Select(v => (View: v, Climb: Climb(v, scope))).Where(x => x.Climb >= 0).OrderBy(x => x.Climb).Select(x => x.View).ToList();
                if (found.Count == 0)
                    continue;
                byId = match == matches[0];
                return found;
            }
            byId = false;
            return new List<View>();
        }

        /// <summary>How many parents up from the view the nearest one holding a view with that text is; -1 if none.</summary>
        private static int Climb(View view, string text)
        {
            int climb = 0;
            for (var v = view; v != null; v = v.Parent as View, climb++)
            {
                var found = new List<View>();
                Walk(v, x => (x as TextView)?.Text == text, found);
                if (found.Count > 0)
                    return climb;
            }
            return -1;
        }

        /// <summary>The picture a view shows: an image's drawable, a named text-less button's background; null if none.</summary>
        private static string Picture(View view)
        {
            var drawable = view is ImageView image ? image.Drawable : view.Id > 0 && view is Button button && string.IsNullOrEmpty(button.Text) ? button.Background : null;
            return drawable?.ResourceId > 0 ? ResourceRegistry.GetName(drawable.ResourceId) : null;
        }

        private static bool Clickable(View view)
        {
            for (var v = view; v != null; v = v.Parent as View)
                if (v.Clickable)
                    return true;
            return false;
        }

        /// <summary>Clicks the view or its nearest clickable parent; a disabled clickable one takes the tap and does nothing.</summary>
        private static bool Click(View view)
        {
            for (var v = view; v != null; v = v.Parent as View)
            {
                // Enabled as the finger came down: the click itself may disable the view (a save while it runs).
                bool enabled = v.Enabled;
                if (v.Clickable && (!enabled || v.PerformClick()))
                    return enabled;
            }
            return false;
        }

        /// <summary>A finger down and up at the view's centre, laid out on the screen; the view or the nearest parent that takes the touch gets it.</summary>
        private bool Touch(View view)
        {
            LayOut();
            int[] at = new int[2], own = new int[2];
            view.GetLocationOnScreen(at);
            long time = Environment.TickCount64;
            for (var v = view; v != null; v = v.Parent as View)
            {
                v.GetLocationOnScreen(own);
                float x = at[0] - own[0] + view.Width / 2f, y = at[1] - own[1] + view.Height / 2f;
                if (!v.DispatchTouchEvent(MotionEvent.Obtain(time, time, MotionEventActions.Down, x, y)))
                    continue;
                v.DispatchTouchEvent(MotionEvent.Obtain(time, time + 50, MotionEventActions.Up, x, y));
                return true;
            }
            return false;
        }

        /// <summary>Lays the window's views out on the screen (the crude frame of the stand-in's layouts).</summary>
        private void LayOut()
        {
            var metrics = Activity.Resources.DisplayMetrics;
            for (int pass = 0; pass < 2; pass++)
                Activity.Window.DecorView.Layout(0, 0, metrics.WidthPixels, metrics.HeightPixels);
        }

        /// <summary>
        /// A drag from one view to another, each named as for tap (the two split at the first space where both are found):
        /// the finger comes down on the first and presses long (on it, a view in it or the nearest parent that takes long
        /// clicks); if that brings nothing into sight, it lifts, taps as tap does and comes down again. Then it moves until
        /// what came into sight (the dragged view) covers the second view, and goes up there.
        /// </summary>
        public bool Drag(string fromTo)
        {
            View from = null, to = null;
            for (int i = fromTo.IndexOf(' '); i > 0 && to == null; i = fromTo.IndexOf(' ', i + 1))
            {
                string first = fromTo.Substring(0, i), second = fromTo.Substring(i + 1).Trim();
                from = OnUi(() => Targets(first, out _).FirstOrDefault());
                to = from == null ? null : OnUi(() => Targets(second, out _).FirstOrDefault());
            }
            if (to == null)
                return false;
            var (x, y) = OnUi(() => { LayOut(); return Centre(from); });
            var dragged = OnUi(() => Press(from, x, y));
            Settle();
            OnUi(() =>
            {
                var (toX, toY) = Centre(to);
                Finger(from, MotionEventActions.Move, toX, toY);
                if (dragged != null)
                {
                    var (dragX, dragY) = Centre(dragged);
                    (toX, toY) = (2 * toX - dragX, 2 * toY - dragY);
                    Finger(from, MotionEventActions.Move, toX, toY);
                }
                Finger(from, MotionEventActions.Up, toX, toY);
            });
            return true;
        }

        /// <summary>The long press of a drag (else a tap); the first view that came into sight with it, or null.</summary>
        private View Press(View view, float x, float y)
        {
            var seen = new List<View>();
            Walk(Activity.Window.DecorView, v => true, seen);
            var before = new HashSet<View>(seen);
            View Shown()
            {
                var now = new List<View>();
                Walk(Activity.Window.DecorView, v => !before.Contains(v), now);
                return now.FirstOrDefault();
            }
            Finger(view, MotionEventActions.Down, x, y);
            var takers = new List<View>();
            Walk(view, v => v.LongClickable, takers);
            for (var v = view.Parent as View; v != null && takers.Count == 0; v = v.Parent as View)
                if (v.LongClickable)
                    takers.Add(v);
            takers.LastOrDefault()?.PerformLongClick();
            var shown = Shown();
            if (shown != null)
                return shown;
            Finger(view, MotionEventActions.Up, x, y);
            if (!Click(view) && !Clickable(view))
                Touch(view);
            Finger(view, MotionEventActions.Down, x, y);
            return Shown();
        }

        /// <summary>The view's centre on the screen.</summary>
        private static (float, float) Centre(View view)
        {
            var at = new int[2];
            view.GetLocationOnScreen(at);
            return (at[0] + view.Width / 2f, at[1] + view.Height / 2f);
        }

        /// <summary>
        /// A finger's event at (x, y) on the screen as the window passes it on: from the decor view down to the view under
        /// the finger (named: the crude layout lets siblings overlap, so it can't be hit-tested), each group on the way may
        /// take the gesture over (OnInterceptTouchEvent); the one that did gets the rest of it through OnTouchEvent. The view
        /// itself gets none of it: its long press or tap is done as such.
        /// </summary>
        private void Finger(View under, MotionEventActions action, float x, float y)
        {
            long time = Environment.TickCount64;
            MotionEvent At(View v)
            {
                var at = new int[2];
                v.GetLocationOnScreen(at);
                var e = MotionEvent.Obtain(time, time, action, x, y);
                e.OffsetLocation(-at[0], -at[1]);
                return e;
            }
            if (action == MotionEventActions.Down)
                _fingerOwner = null;
            if (_fingerOwner != null)
                _fingerOwner.OnTouchEvent(At(_fingerOwner));
            else
            {
                var path = new List<ViewGroup>();
                for (var v = under; v != null; v = v.Parent as View)
                    if (v is ViewGroup group)
                        path.Insert(0, group);
                _fingerOwner = path.FirstOrDefault(g => g.OnInterceptTouchEvent(At(g)));
                // A group that takes the gesture over at its start gets that event too; one that takes it later, the events after.
                if (action == MotionEventActions.Down)
                    _fingerOwner?.OnTouchEvent(At(_fingerOwner));
            }
            if (action == MotionEventActions.Up)
                _fingerOwner = null;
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

        private View Find(Func<View, bool> match, int n = 0)
        {
            var found = new List<View>();
            Walk(Activity?.Window.DecorView, match, found);
            // The last match is on top: popups are added after the page.
            return n > 0 ? found.ElementAtOrDefault(n - 1) : found.LastOrDefault();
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
            Xamarin.Essentials.MainThread.IsDispatcherThread = null;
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
