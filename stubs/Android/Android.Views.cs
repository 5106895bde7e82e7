// Stand-in for Android.Views (Xamarin.Android binding names): views are plain objects that keep
// their properties, children, ids and tags and raise their events; nothing is drawn and there is
// no measuring (a view's size is what Layout gave it, else its fixed LayoutParameters size).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Animation;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views.Animations;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8,
    }

    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0,
        Top = 0x30,
        Bottom = 0x50,
        Left = 0x3,
        Right = 0x5,
        CenterVertical = 0x10,
        CenterHorizontal = 0x1,
        Center = 0x11,
        FillVertical = 0x70,
        FillHorizontal = 0x7,
        Fill = 0x77,
        Start = 0x800003,
        End = 0x800005,
    }

    public enum FocusSearchDirection
    {
        Backward = 1,
        Forward = 2,
        Left = 17,
        Up = 33,
        Right = 66,
        Down = 130,
    }

    [Flags]
    public enum StatusBarVisibility
    {
        Visible = 0,
        Hidden = 1,
    }

    [Flags]
    public enum SystemUiFlags
    {
        Visible = 0,
        LowProfile = 0x1,
        HideNavigation = 0x2,
        Fullscreen = 0x4,
        LayoutStable = 0x100,
        LayoutHideNavigation = 0x200,
        LayoutFullscreen = 0x400,
        Immersive = 0x800,
        ImmersiveSticky = 0x1000,
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3,
        Outside = 4,
        Mask = 0xff,
    }

    public interface IViewParent
    {
        IViewParent Parent { get; }
        void RequestLayout();
    }

    public sealed class MotionEvent : Java.Lang.Object
    {
        private float _x;
        private float _y;

        private MotionEvent()
        {
        }

        public MotionEventActions Action { get; private set; }
        public MotionEventActions ActionMasked => Action & MotionEventActions.Mask;
        public long DownTime { get; private set; }
        public long EventTime { get; private set; }
        public float RawX { get; private set; }
        public float RawY { get; private set; }

        public float GetX() => _x;
        public float GetY() => _y;

        /// <summary>Moves the event's local coordinates (as a parent does before passing it to a child).</summary>
        public void OffsetLocation(float deltaX, float deltaY)
        {
            _x += deltaX;
            _y += deltaY;
        }

        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState = 0) =>
            new MotionEvent { DownTime = downTime, EventTime = eventTime, Action = action, _x = x, _y = y, RawX = x, RawY = y };

        public void Recycle()
        {
        }
    }

    public class View : Java.Lang.Object
    {
        private static int _nextGeneratedId = 1;

        private readonly List<EventHandler> _click = new List<EventHandler>();
        private EventHandler<LongClickEventArgs> _longClick;
        private bool _enabled = true;
        private ViewPropertyAnimator _animator;
        private IOnTouchListener _touchListener;
        private IOnClickListener _clickListener;
        private IOnSystemUiVisibilityChangeListener _systemUiListener;
        private StatusBarVisibility _systemUiVisibility;
        private bool _laidOut;

        public View(Context context)
        {
            Context = context;
        }

        public View(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs, defStyleAttr, 0)
        {
        }

        public View(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context)
        {
            if (attrs == null)
            {
                return;
            }
            var ns = XmlNamespaces.Android;
            Id = attrs.GetAttributeResourceValue(ns, "id", -1);
            var tag = attrs.GetAttributeValue(ns, "tag");
            if (tag != null)
            {
                Tag = ResourceRegistry.ResolveValue(tag);
            }
            switch (attrs.GetAttributeValue(ns, "visibility"))
            {
                case "invisible": Visibility = ViewStates.Invisible; break;
                case "gone": Visibility = ViewStates.Gone; break;
            }
            _enabled = attrs.GetAttributeBooleanValue(ns, "enabled", true);
            Clickable = attrs.GetAttributeBooleanValue(ns, "clickable", false);
            Selected = attrs.GetAttributeBooleanValue(ns, "selected", false);
            var alpha = attrs.GetAttributeValue(ns, "alpha");
            if (alpha != null)
            {
                Alpha = float.Parse(ResourceRegistry.ResolveValue(alpha), System.Globalization.CultureInfo.InvariantCulture);
            }
            var background = attrs.GetAttributeValue(ns, "background");
            if (background != null)
            {
                Background = Drawable.FromAttribute(background);
            }
        }

        protected View(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public Context Context { get; }
        public Resources Resources => Context?.Resources ?? AppHostResources();
        public bool IsInEditMode => false;

        public int Id { get; set; } = -1;
        /// <summary>Any object (a string or a Java.Lang.Object), as bindings set it by name.</summary>
        public object Tag { get; set; }
        public ViewStates Visibility { get; set; }
        public virtual bool Enabled
        {
            get => _enabled;
            set => _enabled = value;
        }
        public float Alpha { get; set; } = 1f;
        public bool Selected { get; set; }
        public bool Clickable { get; set; }
        public bool LongClickable { get; set; }
        public bool Focusable { get; set; }
        public bool Pressed { get; set; }
        public bool ClipToOutline { get; set; }
        public float Rotation { get; set; }
        public float ScaleX { get; set; } = 1f;
        public float ScaleY { get; set; } = 1f;
        public float TranslationX { get; set; }
        public float TranslationY { get; set; }
        public int ScrollX { get; private set; }
        public int ScrollY { get; private set; }
        public int Left { get; private set; }
        public int Top { get; private set; }
        public int Right { get; private set; }
        public int Bottom { get; private set; }
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        public int MinimumWidth { get; private set; }
        public int MinimumHeight { get; private set; }
        public Drawable Background { get; set; }
        public Android.Views.Animations.Animation Animation { get; private set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public IViewParent Parent { get; internal set; }
        public bool IsFocused { get; private set; }

        /// <summary>In an activity's window: set as the view joins an attached group, cleared as it leaves.</summary>
        public bool IsAttachedToWindow { get; private set; }

        public int Width => _laidOut ? Right - Left : Math.Max(0, LayoutParameters?.Width ?? 0);
        public int Height => _laidOut ? Bottom - Top : Math.Max(0, LayoutParameters?.Height ?? 0);

        /// <summary>Visible, and so are all its ancestors.</summary>
        public bool IsShown
        {
            get
            {
                // A visible view with no parent counts as shown here. Android's IsShown is false
                // for a view that is not in a window.
                for (View v = this; v != null; v = v.Parent as View)
                {
                    if (v.Visibility != ViewStates.Visible)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public StatusBarVisibility SystemUiVisibility
        {
            get => _systemUiVisibility;
            set
            {
                var changed = _systemUiVisibility != value;
                _systemUiVisibility = value;
                var listener = _systemUiListener;
                if (changed && listener != null)
                {
                    Post(() => listener.OnSystemUiVisibilityChange(value));
                }
            }
        }

        public event EventHandler Click
        {
            add
            {
                _click.Add(value);
                Clickable = true;
            }
            remove => _click.Remove(value);
        }

        /// <summary>A handler makes the view take long clicks (LongClickable), as on Android.</summary>
        public event EventHandler<LongClickEventArgs> LongClick
        {
            add
            {
                _longClick += value;
                LongClickable = true;
            }
            remove => _longClick -= value;
        }

        public event EventHandler<TouchEventArgs> Touch;

        /// <summary>
        /// The first id given here is 2, and ids grow without wrapping. Android's GenerateViewId
        /// starts at 1 and wraps back to 1 above 0x00FFFFFF.
        /// </summary>
        public static int GenerateViewId() => System.Threading.Interlocked.Increment(ref _nextGeneratedId);

        public void SetOnClickListener(IOnClickListener listener)
        {
            _clickListener = listener;
            Clickable = true;
        }

        public void SetOnTouchListener(IOnTouchListener listener) => _touchListener = listener;

        public void SetOnSystemUiVisibilityChangeListener(IOnSystemUiVisibilityChangeListener listener) => _systemUiListener = listener;

        /// <summary>Raises Click (and the click listener); false when nobody listens.</summary>
        public bool PerformClick()
        {
            var handlers = _click.ToList();
            _clickListener?.OnClick(this);
            foreach (var handler in handlers)
            {
                handler(this, EventArgs.Empty);
            }
            return handlers.Count > 0 || _clickListener != null;
        }

        public bool PerformLongClick()
        {
            var args = new LongClickEventArgs(true);
            _longClick?.Invoke(this, args);
            return _longClick != null && args.Handled;
        }

        /// <summary>The touch listener, then Touch, then OnTouchEvent, as Android dispatches a touch.</summary>
        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            if (Enabled && _touchListener != null && _touchListener.OnTouch(this, e))
            {
                return true;
            }
            if (Enabled && Touch != null)
            {
                var args = new TouchEventArgs(true, e);
                Touch(this, args);
                if (args.Handled)
                {
                    return true;
                }
            }
            return OnTouchEvent(e);
        }

        /// <summary>A clickable view clicks when the touch goes up.</summary>
        public virtual bool OnTouchEvent(MotionEvent e)
        {
            if (!Clickable && !LongClickable)
            {
                return false;
            }
            if (!Enabled)
            {
                return true;
            }
            switch (e.ActionMasked)
            {
                case MotionEventActions.Down:
                    Pressed = true;
                    break;
                // Here Up clicks even without a preceding Down, Move is ignored, and touches never
                // lead to a long click. On Android the press must still be on the view when it
                // goes up, and holding it past the long-press timeout performs a long click.
                case MotionEventActions.Up:
                    Pressed = false;
                    PerformClick();
                    break;
                case MotionEventActions.Cancel:
                    Pressed = false;
                    break;
            }
            return true;
        }

        public View FindViewById(int id) => id == -1 ? null : FindViewTraversal(id);

        public T FindViewById<T>(int id) where T : View
        {
            var view = FindViewById(id);
            if (view == null || view is T typed)
            {
                return (T)view;
            }
            throw new InvalidCastException($"View {ResourceRegistry.GetName(id) ?? id.ToString()} is a {view.GetType().FullName}, not a {typeof(T).FullName}.");
        }

        public View FindViewWithTag(object tag) => tag == null ? null : FindViewWithTagTraversal(tag);

        internal virtual View FindViewTraversal(int id) => Id == id ? this : null;

        internal virtual View FindViewWithTagTraversal(object tag) => TagMatches(Tag, tag) ? this : null;

        public View RootView
        {
            get
            {
                View v = this;
                while (v.Parent is View parent)
                {
                    v = parent;
                }
                return v;
            }
        }

        public bool Post(Action action)
        {
            // The action is queued on the main looper even when the view is not attached. Android
            // keeps it until the view is attached to a window.
            Looper.MainLooper.Post(action);
            return true;
        }

        public bool Post(Java.Lang.IRunnable action) => Post(action.Run);

        public bool PostDelayed(Action action, long delayMillis)
        {
            Looper.MainLooper.PostDelayed(action, delayMillis);
            return true;
        }

        public ViewPropertyAnimator Animate() => _animator ?? (_animator = new ViewPropertyAnimator(this));

        /// <summary>The animation runs to its end at once (AnimationStart, then AnimationEnd).</summary>
        public void StartAnimation(Android.Views.Animations.Animation animation)
        {
            Animation = animation;
            animation.RunAtOnce();
        }

        public void ClearAnimation()
        {
            Animation = null;
        }

        public float GetX() => Left + TranslationX;
        public float GetY() => Top + TranslationY;
        public void SetX(float x) => TranslationX = x - Left;
        public void SetY(float y) => TranslationY = y - Top;

        public void Layout(int l, int t, int r, int b)
        {
            var changed = !_laidOut || l != Left || t != Top || r != Right || b != Bottom;
            Left = l;
            Top = t;
            Right = r;
            Bottom = b;
            _laidOut = true;
            OnLayout(changed, l, t, r, b);
        }

        protected virtual void OnAttachedToWindow()
        {
        }

        protected virtual void OnDetachedFromWindow()
        {
        }

        /// <summary>Attaches or detaches this view and its subtree, calling their hooks, as a window does.</summary>
        internal void DispatchAttached(bool attached)
        {
            if (IsAttachedToWindow == attached)
            {
                return;
            }
            IsAttachedToWindow = attached;
            if (attached)
            {
                OnAttachedToWindow();
            }
            else
            {
                OnDetachedFromWindow();
            }
            if (this is ViewGroup group)
            {
                for (var i = 0; i < group.ChildCount; i++)
                {
                    group.GetChildAt(i).DispatchAttached(attached);
                }
            }
        }

        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
        }

        /// <summary>
        /// Nothing is scheduled here, so no layout pass follows. On Android the request marks the
        /// view and its parents and leads to a new layout pass.
        /// </summary>
        public virtual void RequestLayout()
        {
        }

        public void ForceLayout()
        {
        }

        public void Invalidate()
        {
        }

        public void BringToFront()
        {
            (Parent as ViewGroup)?.MoveToFront(this);
        }

        public void GetLocationOnScreen(int[] location)
        {
            float x = 0, y = 0;
            // Scale, rotation and the window's place on the screen are left out here. Android maps
            // the point through each view's transform.
            for (View v = this; v != null; v = v.Parent as View)
            {
                x += v.GetX() - (v == this ? 0 : v.ScrollX);
                y += v.GetY() - (v == this ? 0 : v.ScrollY);
            }
            location[0] = (int)x;
            location[1] = (int)y;
        }

        public bool GetGlobalVisibleRect(Rect r)
        {
            var location = new int[2];
            GetLocationOnScreen(location);
            // The rectangle is the whole view, not clipped by its ancestors as on Android, and the
            // result depends only on IsShown and a non-zero size.
            r.Set(location[0], location[1], location[0] + Width, location[1] + Height);
            return IsShown && Width > 0 && Height > 0;
        }

        public void ScrollTo(int x, int y)
        {
            ScrollX = x;
            ScrollY = y;
        }

        public void ScrollBy(int x, int y) => ScrollTo(ScrollX + x, ScrollY + y);

        public void SetBackgroundColor(Color color) => Background = new ColorDrawable(color);

        public void SetBackgroundResource(int resId) => Background = Drawable.FromResource(resId);

        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        public void SetMinimumWidth(int minWidth) => MinimumWidth = minWidth;

        public void SetMinimumHeight(int minHeight) => MinimumHeight = minHeight;

        public bool RequestFocus()
        {
            // Focusable is not checked here. Android refuses focus to a view that is not
            // focusable, or, in touch mode, not focusable in touch mode.
            if (!Enabled || Visibility != ViewStates.Visible)
            {
                return false;
            }
            var previous = FindFocused(RootView);
            if (previous == this)
            {
                return true;
            }
            if (previous != null)
            {
                previous.IsFocused = false;
                previous.OnFocusChanged(false, FocusSearchDirection.Forward, null);
            }
            IsFocused = true;
            OnFocusChanged(true, FocusSearchDirection.Forward, null);
            return true;
        }

        public void ClearFocus()
        {
            if (!IsFocused)
            {
                return;
            }
            IsFocused = false;
            OnFocusChanged(false, FocusSearchDirection.Forward, null);
        }

        public event EventHandler<FocusChangeEventArgs> FocusChange;

        protected virtual void OnFocusChanged(bool gainFocus, FocusSearchDirection direction, Rect previouslyFocusedRect)
        {
            FocusChange?.Invoke(this, new FocusChangeEventArgs(true, gainFocus));
        }

        internal static bool TagMatches(object viewTag, object tag)
        {
            if (viewTag == null || tag == null)
            {
                return false;
            }
            return Equals(viewTag, tag) || viewTag.ToString() == tag.ToString() && (IsText(viewTag) && IsText(tag));
        }

        private static bool IsText(object o) => o is string || o is Java.Lang.String;

        private static View FindFocused(View v)
        {
            if (v.IsFocused)
            {
                return v;
            }
            if (v is ViewGroup g)
            {
                for (var i = 0; i < g.ChildCount; i++)
                {
                    var found = FindFocused(g.GetChildAt(i));
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        private static Resources AppHostResources() => Android.App.Application.Context?.Resources ?? Android.Content.Res.Resources.System;

        public interface IOnClickListener
        {
            void OnClick(View v);
        }

        public interface IOnTouchListener
        {
            bool OnTouch(View v, MotionEvent e);
        }

        public interface IOnSystemUiVisibilityChangeListener
        {
            void OnSystemUiVisibilityChange(StatusBarVisibility visibility);
        }

        public class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled)
            {
                Handled = handled;
            }

            public bool Handled { get; set; }
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool handled, bool hasFocus)
            {
                Handled = handled;
                HasFocus = hasFocus;
            }

            public bool Handled { get; set; }
            public bool HasFocus { get; }
        }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e)
            {
                Handled = handled;
                Event = e;
            }

            public bool Handled { get; set; }
            public MotionEvent Event { get; }
        }
    }

    public class ViewGroup : View, IViewParent
    {
        private readonly List<View> _children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected ViewGroup(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public int ChildCount => _children.Count;

        IViewParent IViewParent.Parent => Parent;

        public View GetChildAt(int index) => index >= 0 && index < _children.Count ? _children[index] : null;

        public int IndexOfChild(View child) => _children.IndexOf(child);

        public void AddView(View child) => AddView(child, -1);

        public void AddView(View child, int index) => AddView(child, index, child.LayoutParameters ?? GenerateDefaultLayoutParams());

        public void AddView(View child, LayoutParams @params) => AddView(child, -1, @params);

        public void AddView(View child, int width, int height)
        {
            var p = GenerateDefaultLayoutParams();
            p.Width = width;
            p.Height = height;
            AddView(child, -1, p);
        }

        public virtual void AddView(View child, int index, LayoutParams @params)
        {
            if (child == null)
            {
                throw new ArgumentNullException(nameof(child));
            }
            if (child.Parent != null)
            {
                // Android throws a Java.Lang.IllegalStateException here, not an
                // InvalidOperationException.
                throw new InvalidOperationException("The specified child already has a parent. You must call RemoveView() on the child's parent first.");
            }
            child.LayoutParameters = @params;
            child.Parent = this;
            // An index past the end appends here. Android throws an IndexOutOfBoundsException for
            // it and appends only for negative indexes.
            if (index < 0 || index > _children.Count)
            {
                _children.Add(child);
            }
            else
            {
                _children.Insert(index, child);
            }
            if (IsAttachedToWindow)
            {
                child.DispatchAttached(true);
            }
        }

        public virtual void RemoveView(View view)
        {
            if (_children.Remove(view))
            {
                view.Parent = null;
                view.DispatchAttached(false);
            }
        }

        public void RemoveViewAt(int index) => RemoveView(GetChildAt(index));

        public virtual void RemoveAllViews()
        {
            foreach (var child in _children)
            {
                child.Parent = null;
                child.DispatchAttached(false);
            }
            _children.Clear();
        }

        /// <summary>Places each child at its margins, its own size or (match/wrap, or 0dp: a weight's or the constraints' share) the rest of this group's: a crude frame, not Android's measuring.</summary>
        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            foreach (var child in _children.ToList())
            {
                var m = child.LayoutParameters as MarginLayoutParams;
                int l = m?.LeftMargin ?? 0, t = m?.TopMargin ?? 0;
                int w = child.LayoutParameters?.Width > 0 ? child.LayoutParameters.Width : Math.Max(0, right - left - l);
                int h = child.LayoutParameters?.Height > 0 ? child.LayoutParameters.Height : Math.Max(0, bottom - top - t);
                child.Layout(l, t, l + w, t + h);
            }
        }

        public virtual bool OnInterceptTouchEvent(MotionEvent ev) => false;

        public override bool DispatchTouchEvent(MotionEvent e)
        {
            // The interception result is ignored and no child gets the event, so the group always
            // handles it itself. Android passes the event to the child under the touch, offset
            // into that child's coordinates, unless the group intercepts or no child takes it.
            OnInterceptTouchEvent(e);
            return base.DispatchTouchEvent(e);
        }

        /// <summary>LayoutParams of this group's kind from layout_* XML attributes (used by the inflater).</summary>
        public virtual LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new MarginLayoutParams(Context, attrs);

        /// <summary>
        /// Both this method and GenerateLayoutParams give MarginLayoutParams in this stub, while
        /// Android's base ViewGroup gives plain LayoutParams from both.
        /// </summary>
        protected virtual LayoutParams GenerateDefaultLayoutParams() => new MarginLayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);

        internal void MoveToFront(View child)
        {
            if (_children.Remove(child))
            {
                _children.Add(child);
            }
        }

        internal override View FindViewTraversal(int id)
        {
            if (Id == id)
            {
                return this;
            }
            foreach (var child in _children.ToList())
            {
                var found = child.FindViewTraversal(id);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        internal override View FindViewWithTagTraversal(object tag)
        {
            if (TagMatches(Tag, tag))
            {
                return this;
            }
            foreach (var child in _children.ToList())
            {
                var found = child.FindViewWithTagTraversal(tag);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int FillParent = -1;
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public LayoutParams(LayoutParams source) : this(source.Width, source.Height)
            {
            }

            public LayoutParams(Context context, IAttributeSet attrs)
            {
                Width = ReadSize(context, attrs, "layout_width");
                Height = ReadSize(context, attrs, "layout_height");
            }

            public int Width { get; set; }
            public int Height { get; set; }

            internal static int ReadSize(Context context, IAttributeSet attrs, string name)
            {
                var value = attrs?.GetAttributeValue(XmlNamespaces.Android, name);
                switch (value)
                {
                    // A missing layout_width or layout_height gives WrapContent here, whereas
                    // Android throws and asks for the attribute.
                    case null: return WrapContent;
                    case "match_parent":
                    case "fill_parent": return MatchParent;
                    case "wrap_content": return WrapContent;
                    default: return (int)Math.Round(ReadDimension(context, value));
                }
            }

            internal static float ReadDimension(Context context, string value) =>
                TypedValue.ParseDimension(ResourceRegistry.ResolveValue(value), (context?.Resources ?? Resources.System).DisplayMetrics);
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height)
            {
            }

            public MarginLayoutParams(LayoutParams source) : base(source)
            {
            }

            public MarginLayoutParams(Context context, IAttributeSet attrs) : base(context, attrs)
            {
                if (attrs == null)
                {
                    return;
                }
                var all = attrs.GetAttributeValue(XmlNamespaces.Android, "layout_margin");
                int Margin(string name)
                {
                    // A side's own margin wins over layout_margin here, so layout_margin 8dp with
                    // layout_marginTop 2dp gives a top margin of 2 at density 1. On Android,
                    // layout_margin, when set, applies to all four sides, and Start, End,
                    // Horizontal and Vertical margins are also read.
                    var v = attrs.GetAttributeValue(XmlNamespaces.Android, name) ?? all;
                    return v == null ? 0 : (int)Math.Round(ReadDimension(context, v));
                }
                LeftMargin = Margin("layout_marginLeft");
                TopMargin = Margin("layout_marginTop");
                RightMargin = Margin("layout_marginRight");
                BottomMargin = Margin("layout_marginBottom");
            }

            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }

            public void SetMargins(int left, int top, int right, int bottom)
            {
                LeftMargin = left;
                TopMargin = top;
                RightMargin = right;
                BottomMargin = bottom;
            }
        }
    }

    /// <summary>Applies each value at once; start and end actions run on the UI thread right after.</summary>
    public class ViewPropertyAnimator : Java.Lang.Object
    {
        private readonly View _view;
        private readonly List<Action> _startActions = new List<Action>();
        private readonly List<Action> _endActions = new List<Action>();
        private bool _scheduled;

        internal ViewPropertyAnimator(View view)
        {
            _view = view;
        }

        public long Duration { get; private set; } = 300;

        public ViewPropertyAnimator Alpha(float value) => Apply(() => _view.Alpha = value);
        public ViewPropertyAnimator AlphaBy(float value) => Apply(() => _view.Alpha += value);
        public ViewPropertyAnimator X(float value) => Apply(() => _view.SetX(value));
        public ViewPropertyAnimator Y(float value) => Apply(() => _view.SetY(value));
        public ViewPropertyAnimator TranslationX(float value) => Apply(() => _view.TranslationX = value);
        public ViewPropertyAnimator TranslationY(float value) => Apply(() => _view.TranslationY = value);
        public ViewPropertyAnimator ScaleX(float value) => Apply(() => _view.ScaleX = value);
        public ViewPropertyAnimator ScaleY(float value) => Apply(() => _view.ScaleY = value);
        public ViewPropertyAnimator ScaleXBy(float value) => Apply(() => _view.ScaleX += value);
        public ViewPropertyAnimator ScaleYBy(float value) => Apply(() => _view.ScaleY += value);
        public ViewPropertyAnimator Rotation(float value) => Apply(() => _view.Rotation = value);

        public ViewPropertyAnimator SetDuration(long duration)
        {
            Duration = duration;
            return this;
        }

        /// <summary>
        /// The delay is ignored in this stub: values are already set and the actions run on the
        /// next turn of the looper. Android waits this long before starting.
        /// </summary>
        public ViewPropertyAnimator SetStartDelay(long delay) => this;

        /// <summary>
        /// The interpolator is ignored here because no frames are animated. Android uses it to pace
        /// the values.
        /// </summary>
        public ViewPropertyAnimator SetInterpolator(ITimeInterpolator interpolator) => this;

        public ViewPropertyAnimator WithStartAction(Java.Lang.IRunnable runnable)
        {
            _startActions.Add(runnable.Run);
            return Schedule();
        }

        public ViewPropertyAnimator WithEndAction(Java.Lang.IRunnable runnable)
        {
            _endActions.Add(runnable.Run);
            return Schedule();
        }

        public ViewPropertyAnimator WithEndAction(Action action)
        {
            _endActions.Add(action);
            return Schedule();
        }

        /// <summary>Runs the pending start and end actions now.</summary>
        public void Start() => Finish();

        /// <summary>Drops the pending actions (values already applied stay).</summary>
        public void Cancel()
        {
            _startActions.Clear();
            _endActions.Clear();
        }

        private ViewPropertyAnimator Apply(Action set)
        {
            set();
            return Schedule();
        }

        private ViewPropertyAnimator Schedule()
        {
            if (!_scheduled)
            {
                _scheduled = true;
                Looper.MainLooper.Post(Finish);
            }
            return this;
        }

        private void Finish()
        {
            _scheduled = false;
            var start = _startActions.ToList();
            var end = _endActions.ToList();
            _startActions.Clear();
            _endActions.Clear();
            start.ForEach(a => a());
            end.ForEach(a => a());
        }
    }

    /// <summary>Turns touches into gestures: down, scroll while moving, a tap or a fling on up.</summary>
    public class GestureDetector : Java.Lang.Object
    {
        /// <summary>
        /// Both limits are fixed pixel values here. Android takes its touch slop and minimum fling
        /// velocity from ViewConfiguration, scaled by the density.
        /// </summary>
        private const float TouchSlop = 8f;
        private const float MinFlingVelocity = 50f;
        private readonly IOnGestureListener _listener;
        private MotionEvent _down;
        private MotionEvent _last;
        private bool _moved;

        public GestureDetector(Context context, IOnGestureListener listener)
        {
            _listener = listener;
        }

        /// <summary>
        /// OnShowPress and OnLongPress are never called here, and a fling's velocity is the average
        /// over the whole gesture. Android calls both after their timeouts and measures velocity
        /// with a velocity tracker.
        /// </summary>
        public bool OnTouchEvent(MotionEvent e)
        {
            switch (e.ActionMasked)
            {
                case MotionEventActions.Down:
                    _down = _last = e;
                    _moved = false;
                    return _listener.OnDown(e);
                case MotionEventActions.Move:
                    if (_down == null)
                    {
                        return false;
                    }
                    var dx = _last.GetX() - e.GetX();
                    var dy = _last.GetY() - e.GetY();
                    _moved |= Math.Abs(e.GetX() - _down.GetX()) > TouchSlop || Math.Abs(e.GetY() - _down.GetY()) > TouchSlop;
                    _last = e;
                    return _moved && _listener.OnScroll(_down, e, dx, dy);
                case MotionEventActions.Up:
                    if (_down == null)
                    {
                        return false;
                    }
                    var down = _down;
                    _down = null;
                    if (!_moved)
                    {
                        return _listener.OnSingleTapUp(e);
                    }
                    var seconds = Math.Max(1, e.EventTime - down.EventTime) / 1000f;
                    var vx = (e.GetX() - down.GetX()) / seconds;
                    var vy = (e.GetY() - down.GetY()) / seconds;
                    return (Math.Abs(vx) > MinFlingVelocity || Math.Abs(vy) > MinFlingVelocity) && _listener.OnFling(down, e, vx, vy);
                default:
                    _down = null;
                    return false;
            }
        }

        public interface IOnGestureListener
        {
            bool OnDown(MotionEvent e);
            bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);
            void OnLongPress(MotionEvent e);
            bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY);
            void OnShowPress(MotionEvent e);
            bool OnSingleTapUp(MotionEvent e);
        }
    }

    public interface ISurfaceHolderCallback
    {
        void SurfaceChanged(ISurfaceHolder holder, Format format, int width, int height);
        void SurfaceCreated(ISurfaceHolder holder);
        void SurfaceDestroyed(ISurfaceHolder holder);
    }

    public interface ISurfaceHolder
    {
        void AddCallback(ISurfaceHolderCallback callback);
        void RemoveCallback(ISurfaceHolderCallback callback);
    }

    /// <summary>Its surface counts as created as soon as someone listens (the callbacks run on the UI thread).</summary>
    public class SurfaceView : View
    {
        public SurfaceView(Context context) : base(context)
        {
            Holder = new SurfaceHolder(this);
        }

        public SurfaceView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Holder = new SurfaceHolder(this);
        }

        public ISurfaceHolder Holder { get; }

        private sealed class SurfaceHolder : Java.Lang.Object, ISurfaceHolder
        {
            private readonly SurfaceView _view;
            private readonly List<ISurfaceHolderCallback> _callbacks = new List<ISurfaceHolderCallback>();

            public SurfaceHolder(SurfaceView view)
            {
                _view = view;
            }

            public void AddCallback(ISurfaceHolderCallback callback)
            {
                _callbacks.Add(callback);
                _view.Post(() =>
                {
                    if (_callbacks.Contains(callback))
                    {
                        callback.SurfaceCreated(this);
                        callback.SurfaceChanged(this, Format.Rgba8888, _view.Width, _view.Height);
                    }
                });
            }

            public void RemoveCallback(ISurfaceHolderCallback callback) => _callbacks.Remove(callback);
        }
    }

    /// <summary>An activity's window: a decor FrameLayout whose content is the activity's layout.</summary>
    public class Window : Java.Lang.Object
    {
        private readonly Context _context;
        private Android.Widget.FrameLayout _decor;

        public Window(Context context)
        {
            _context = context;
        }

        public View DecorView => Decor;

        private Android.Widget.FrameLayout Decor
        {
            get
            {
                if (_decor == null)
                {
                    _decor = new Android.Widget.FrameLayout(_context)
                    {
                        LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent),
                    };
                    // The decor counts as attached as soon as it is made, so OnAttachedToWindow
                    // runs earlier here. On Android it is attached only when the activity's window
                    // is added after resuming.
                    _decor.DispatchAttached(true);
                }
                return _decor;
            }
        }

        /// <summary>Takes the views out of the window, as when its activity is destroyed.</summary>
        internal void Detach() => _decor?.DispatchAttached(false);

        public void SetContentView(int layoutResId)
        {
            Decor.RemoveAllViews();
            new LayoutInflater(_context).Inflate(layoutResId, Decor, true);
        }

        public void SetContentView(View view)
        {
            Decor.RemoveAllViews();
            // The view's own LayoutParameters are kept here when set. Android's
            // SetContentView(View) always uses MatchParent for both sides.
            Decor.AddView(view, view.LayoutParameters ?? new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
        }

        public View FindViewById(int id) => Decor.FindViewById(id);

        public T FindViewById<T>(int id) where T : View => Decor.FindViewById<T>(id);
    }
}
