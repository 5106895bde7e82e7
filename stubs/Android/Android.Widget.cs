// Stand-in for Android.Widget (Xamarin.Android binding names): widgets keep their text, image,
// layout and scroll state and raise their events; toasts shown are recorded for the host.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Widget
{
    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1,
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }

    public class TextView : View
    {
        private string _text = string.Empty;

        public TextView(Context context) : base(context)
        {
        }

        public TextView(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0)
        {
        }

        public TextView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            if (attrs == null)
            {
                return;
            }
            var text = attrs.GetAttributeValue(XmlNamespaces.Android, "text");
            if (text != null)
            {
                _text = ResourceRegistry.ResolveValue(text);
            }
            var hint = attrs.GetAttributeValue(XmlNamespaces.Android, "hint");
            if (hint != null)
            {
                Hint = ResourceRegistry.ResolveValue(hint);
            }
            var color = attrs.GetAttributeValue(XmlNamespaces.Android, "textColor");
            // The text color is applied only when the attribute resolves to a "#" literal, and any
            // other value is ignored. Android also accepts color state list resources here.
            if (color != null && ResourceRegistry.ResolveValue(color) is var c && c.StartsWith("#", StringComparison.Ordinal))
            {
                CurrentTextColor = Color.ParseColor(c).ToArgb();
            }
        }

        protected TextView(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public string Text
        {
            get => _text;
            set
            {
                var old = _text;
                _text = value ?? string.Empty;
                TextFormatted = null;
                // Setting text equal to the current text raises no TextChanged in this stub.
                // Android notifies its text watchers on every SetText call.
                if (old != _text)
                {
                    TextChanged?.Invoke(this, new TextChangedEventArgs(_text, 0, old.Length, _text.Length));
                }
            }
        }

        public Java.Lang.ICharSequence TextFormatted { get; private set; }
        public string Hint { get; set; }
        public GravityFlags Gravity { get; set; }
        public int CurrentTextColor { get; private set; } = Color.Black.ToArgb();
        public float TextSize { get; private set; } = 14f;
        public Typeface Typeface { get; set; } = Typeface.Default;
        public int TextAppearance { get; private set; }

        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<EditorActionEventArgs> EditorAction;

        public void SetText(Java.Lang.ICharSequence text, BufferType type)
        {
            Text = text?.ToString();
            TextFormatted = text;
        }

        public void SetTextColor(Color color) => CurrentTextColor = color.ToArgb();

        public void SetTextSize(ComplexUnitType unit, float size) => TextSize = TypedValue.ApplyDimension(unit, size, Resources.DisplayMetrics);

        public void SetTypeface(Typeface tf, TypefaceStyle style) => Typeface = Typeface.Create(tf, style);

        /// <summary>
        /// Only the resource id is kept, and the style's color, size and typeface are not applied.
        /// Android copies those attributes onto the TextView.
        /// </summary>
        public void SetTextAppearance(int resId) => TextAppearance = resId;

        /// <summary>Raises EditorAction, as the soft keyboard's action key does.</summary>
        public virtual void OnEditorAction(ImeAction actionCode)
        {
            // Handled is never read after the event, and no default action follows. Android moves
            // focus for Next or closes the keyboard for Done when no listener handles the action.
            EditorAction?.Invoke(this, new EditorActionEventArgs(false, actionCode, null));
        }

        public enum BufferType
        {
            Normal = 0,
            Spannable = 1,
            Editable = 2,
        }

        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(bool handled, ImeAction actionId, KeyEvent e)
            {
                Handled = handled;
                ActionId = actionId;
                Event = e;
            }

            public bool Handled { get; set; }
            public ImeAction ActionId { get; }
            public KeyEvent Event { get; }
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
            Clickable = true;
        }

        public Button(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Clickable = true;
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
            Focusable = true;
        }

        public EditText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Focusable = true;
        }

        public EditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Focusable = true;
        }

        public EditText(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            Focusable = true;
        }

        protected EditText(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public void SetSelection(int index)
        {
            // There is no range check, so an index past the end of Text is stored as given.
            // Android throws IndexOutOfBoundsException for it.
            SelectionStart = SelectionEnd = index;
        }

        public int SelectionStart { get; private set; }
        public int SelectionEnd { get; private set; }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        public ImageView(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0)
        {
        }

        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            var src = attrs?.GetAttributeValue(XmlNamespaces.Android, "src");
            if (src != null)
            {
                Drawable = Drawable.FromAttribute(src);
            }
        }

        protected ImageView(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public Drawable Drawable { get; private set; }
        public ScaleType CurrentScaleType { get; private set; } = ScaleType.FitCenter;
        public bool AdjustViewBounds { get; private set; }

        public void SetImageResource(int resId) => Drawable = Drawable.FromResource(resId);

        public void SetImageDrawable(Drawable drawable) => Drawable = drawable;

        public void SetImageBitmap(Bitmap bitmap) => Drawable = bitmap == null ? null : new BitmapDrawable(bitmap);

        public void SetScaleType(ScaleType scaleType) => CurrentScaleType = scaleType;

        public void SetAdjustViewBounds(bool adjustViewBounds) => AdjustViewBounds = adjustViewBounds;

        public sealed class ScaleType : Java.Lang.Object
        {
            public static readonly ScaleType Center = new ScaleType("CENTER");
            public static readonly ScaleType CenterCrop = new ScaleType("CENTER_CROP");
            public static readonly ScaleType CenterInside = new ScaleType("CENTER_INSIDE");
            public static readonly ScaleType FitCenter = new ScaleType("FIT_CENTER");
            public static readonly ScaleType FitXy = new ScaleType("FIT_XY");

            private readonly string _name;

            private ScaleType(string name)
            {
                _name = name;
            }

            public override string ToString() => _name;
        }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context)
        {
            Clickable = true;
        }

        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Clickable = true;
        }
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context)
        {
        }

        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// Progress is not clamped to 0..Max here. Android's ProgressBar constrains a set value to
        /// that range.
        /// </summary>
        public int Progress { get; set; }
        public int Max { get; set; } = 100;
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected FrameLayout(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public LayoutParams(int width, int height, GravityFlags gravity) : base(width, height)
            {
                Gravity = gravity;
            }

            public LayoutParams(Context context, IAttributeSet attrs) : base(context, attrs)
            {
            }

            public GravityFlags Gravity { get; set; }
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }

        public LinearLayout(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0)
        {
        }

        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            if (attrs?.GetAttributeValue(XmlNamespaces.Android, "orientation") == "vertical")
            {
                Orientation = Orientation.Vertical;
            }
        }

        protected LinearLayout(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public Orientation Orientation { get; set; }

        /// <summary>The children one after another along the orientation, each at its margins, its own size or (match/wrap, 0dp) the rest of this group's: ViewGroup's crude frame in a row, no weights.</summary>
        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            var at = 0;
            for (var i = 0; i < ChildCount; i++)
            {
                var child = GetChildAt(i);
                var m = child.LayoutParameters as MarginLayoutParams;
                int l = (m?.LeftMargin ?? 0) + (Orientation == Orientation.Horizontal ? at : 0), t = (m?.TopMargin ?? 0) + (Orientation == Orientation.Vertical ? at : 0);
                int w = child.LayoutParameters?.Width > 0 ? child.LayoutParameters.Width : Math.Max(0, right - left - l);
                int h = child.LayoutParameters?.Height > 0 ? child.LayoutParameters.Height : Math.Max(0, bottom - top - t);
                child.Layout(l, t, l + w, t + h);
                at = Orientation == Orientation.Horizontal ? l + w + (m?.RightMargin ?? 0) : t + h + (m?.BottomMargin ?? 0);
            }
        }

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() =>
            Orientation == Orientation.Horizontal
                ? new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent)
                : new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public LayoutParams(int width, int height, float weight) : base(width, height)
            {
                Weight = weight;
            }

            public LayoutParams(Context context, IAttributeSet attrs) : base(context, attrs)
            {
                var weight = attrs?.GetAttributeValue(XmlNamespaces.Android, "layout_weight");
                if (weight != null)
                {
                    Weight = float.Parse(weight, CultureInfo.InvariantCulture);
                }
            }

            public float Weight { get; set; }
            public GravityFlags Gravity { get; set; }
        }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context)
        {
        }

        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            /// <summary>
            /// No placement rules such as layout_below or layout_alignParentTop are read, so
            /// children are never placed relative to siblings or the parent. Android's
            /// RelativeLayout lays its children out by those rules.
            /// </summary>
            public LayoutParams(Context context, IAttributeSet attrs) : base(context, attrs)
            {
            }
        }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context)
        {
        }

        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ScrollView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public ScrollView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected ScrollView(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        /// <summary>
        /// The view moves at once with no animation, unlike Android's smooth scroll.
        /// </summary>
        public void SmoothScrollTo(int x, int y) => ScrollTo(x, y);

        public void SmoothScrollBy(int dx, int dy) => ScrollBy(dx, dy);
    }

    public class HorizontalScrollView : FrameLayout
    {
        public HorizontalScrollView(Context context) : base(context)
        {
        }

        public HorizontalScrollView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public HorizontalScrollView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public HorizontalScrollView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected HorizontalScrollView(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        /// <summary>
        /// The view moves at once with no animation, unlike Android's smooth scroll.
        /// </summary>
        public void SmoothScrollTo(int x, int y) => ScrollTo(x, y);

        public void SmoothScrollBy(int dx, int dy) => ScrollBy(dx, dy);
    }

    /// <summary>A short message; Show records it in <see cref="Shown"/> (the host prints them).</summary>
    public class Toast : Java.Lang.Object
    {
        private static readonly List<Toast> ShownToasts = new List<Toast>();

        private Toast(string text, ToastLength duration)
        {
            Text = text;
            Duration = duration;
        }

        public string Text { get; }
        public ToastLength Duration { get; }

        public static IReadOnlyList<Toast> Shown
        {
            get
            {
                lock (ShownToasts)
                {
                    return ShownToasts.ToList();
                }
            }
        }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text, duration);

        public static Toast MakeText(Context context, int resId, ToastLength duration) => new Toast(context.GetString(resId), duration);

        public void Show()
        {
            lock (ShownToasts)
            {
                ShownToasts.Add(this);
            }
        }

        internal static void Clear()
        {
            lock (ShownToasts)
            {
                ShownToasts.Clear();
            }
        }

        public override string ToString() => Text;
    }
}
