// Stand-in for the small Android namespaces the Droid app touches (Xamarin.Android binding names):
// Android.Text(.Style), Android.Media, Android.Net, Android.Webkit, Android.Views.InputMethods,
// plus the namespaces it only imports. No device here: a MediaPlayer plays nothing but keeps its
// state and completes at once; a WebView keeps the HTML it was given.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;

namespace Android.Text
{
    public enum SpanTypes
    {
        InclusiveExclusive = 17,
        InclusiveInclusive = 18,
        ExclusiveExclusive = 33,
        ExclusiveInclusive = 34,
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(string text, int start, int beforeCount, int afterCount)
        {
            Text = text;
            Start = start;
            BeforeCount = beforeCount;
            AfterCount = afterCount;
        }

        public IEnumerable<char> Text { get; }
        public int Start { get; }
        public int BeforeCount { get; }
        public int AfterCount { get; }
    }

    public class SpannableString : Java.Lang.Object, Java.Lang.ICharSequence
    {
        private readonly string _text;
        private readonly List<(Java.Lang.Object what, int start, int end, SpanTypes flags)> _spans = new List<(Java.Lang.Object, int, int, SpanTypes)>();

        public SpannableString(string source)
        {
            _text = source ?? string.Empty;
        }

        public IReadOnlyList<(Java.Lang.Object what, int start, int end, SpanTypes flags)> Spans => _spans;

        public int Length() => _text.Length;

        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags)
        {
            if (start < 0 || end > _text.Length || start > end)
            {
                throw new ArgumentOutOfRangeException(nameof(start), $"Span {start}..{end} is outside 0..{_text.Length}.");
            }
            _spans.Add((what, start, end, flags));
        }

        public override string ToString() => _text;
    }
}

namespace Android.Text.Style
{
    public class ForegroundColorSpan : Java.Lang.Object
    {
        public ForegroundColorSpan(Color color)
        {
            ForegroundColor = color.ToArgb();
        }

        public int ForegroundColor { get; }
    }
}

namespace Android.Text.Method
{
    internal static class NamespaceMarker
    {
    }
}

namespace Android.Telephony
{
    internal static class NamespaceMarker
    {
    }
}

namespace Android.Provider
{
    internal static class NamespaceMarker
    {
    }
}

namespace Android.Renderscripts
{
    internal static class NamespaceMarker
    {
    }
}

namespace Android.Media
{
    public enum VideoScalingMode
    {
        ScaleToFit = 1,
        ScaleToFitWithCropping = 2,
    }

    /// <summary>
    /// Plays nothing: Start marks it playing and, unless looping, completes at once (the
    /// completion listener runs on the UI thread, after which IsPlaying is false).
    /// </summary>
    public class MediaPlayer : Java.Lang.Object
    {
        private IOnCompletionListener _completionListener;
        private int _startCount;

        public int ResourceId { get; private set; }
        public bool IsPlaying { get; private set; }
        public bool Looping { get; set; }
        public float LeftVolume { get; private set; } = 1f;
        public float RightVolume { get; private set; } = 1f;
        public int CurrentPosition { get; private set; }
        public VideoScalingMode VideoScalingMode { get; private set; }
        public ISurfaceHolder Display { get; private set; }

        public event EventHandler Completion;

        public static MediaPlayer Create(Context context, int resid) => new MediaPlayer { ResourceId = resid };

        public void SetVolume(float leftVolume, float rightVolume)
        {
            LeftVolume = leftVolume;
            RightVolume = rightVolume;
        }

        public void SetDisplay(ISurfaceHolder holder) => Display = holder;

        public void SetVideoScalingMode(VideoScalingMode mode) => VideoScalingMode = mode;

        public void SetOnCompletionListener(IOnCompletionListener listener) => _completionListener = listener;

        public void Start()
        {
            IsPlaying = true;
            if (Looping)
            {
                return;
            }
            var start = ++_startCount;
            Looper.MainLooper.Post(() =>
            {
                if (!IsPlaying || start != _startCount || Looping)
                {
                    return;
                }
                IsPlaying = false;
                CurrentPosition = 0;
                _completionListener?.OnCompletion(this);
                Completion?.Invoke(this, EventArgs.Empty);
            });
        }

        public void Pause() => IsPlaying = false;

        public void Stop()
        {
            IsPlaying = false;
            CurrentPosition = 0;
        }

        public void SeekTo(int msec) => CurrentPosition = msec;

        /// <summary>
        /// Release only stops the player, so it can be started again afterwards. On Android, a
        /// released MediaPlayer throws IllegalStateException when used.
        /// </summary>
        public void Release() => Stop();

        public interface IOnCompletionListener
        {
            void OnCompletion(MediaPlayer mp);
        }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        private readonly string _text;

        private Uri(string text)
        {
            _text = text;
        }

        public static Uri Parse(string uriString) => new Uri(uriString ?? throw new ArgumentNullException(nameof(uriString)));

        public override string ToString() => _text;
    }
}

namespace Android.Webkit
{
    public class WebView : ViewGroup
    {
        public WebView(Context context) : base(context)
        {
        }

        public WebView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public string Data { get; private set; }
        public string BaseUrl { get; private set; }

        /// <summary>
        /// Only baseUrl and data are kept. mimeType, encoding and historyUrl are ignored, and
        /// nothing is rendered.
        /// </summary>
        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl)
        {
            BaseUrl = baseUrl;
            Data = data;
        }
    }
}

namespace Android.Views.InputMethods
{
    public enum ImeAction
    {
        ImeNull = 0,
        Unspecified = 0,
        None = 1,
        Go = 2,
        Search = 3,
        Send = 4,
        Next = 5,
        Done = 6,
        Previous = 7,
    }

    /// <summary>The soft keyboard: records whether it is shown.</summary>
    public class InputMethodManager : Java.Lang.Object
    {
        public bool IsKeyboardShown { get; private set; }

        public static InputMethodManager FromContext(Context context) => (InputMethodManager)context.GetSystemService(Context.InputMethodService);

        /// <summary>
        /// The view and flags are ignored and the result is always true. Android returns false when
        /// the view is not the one the keyboard is serving.
        /// </summary>
        public bool ShowSoftInput(View view, ShowFlags flags)
        {
            IsKeyboardShown = true;
            return true;
        }

        /// <summary>
        /// The window token and flags are ignored, so any call hides the keyboard and returns
        /// whether it was shown. Android acts only when the token matches the window being served.
        /// </summary>
        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags)
        {
            var was = IsKeyboardShown;
            IsKeyboardShown = false;
            return was;
        }
    }

    [Flags]
    public enum ShowFlags
    {
        Implicit = 1,
        Forced = 2,
    }

    [Flags]
    public enum HideSoftInputFlags
    {
        None = 0,
        ImplicitOnly = 1,
        NotAlways = 2,
    }
}

namespace Android.Views
{
    public class KeyEvent : Java.Lang.Object
    {
    }
}

namespace Android.OS
{
    public interface IBinder
    {
    }
}
