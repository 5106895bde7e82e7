// Stand-in for the AndroidX bindings the Droid app uses (Xamarin.AndroidX binding names):
// RecyclerView (every item gets a view holder, made and bound in a layout pass on the UI thread),
// ViewPager (pages within the offscreen limit are instantiated), ConstraintLayout and
// ConstraintSet (constraints kept, children placed by their biases alone, nothing measured),
// NotificationCompat, ContextCompat, ConfigurationCompat, TransitionManager (transitions end at once).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;

namespace AndroidX.RecyclerView.Widget
{
    public class RecyclerView : ViewGroup
    {
        public const int NoPosition = -1;

        private readonly List<ViewHolder> _holders = new List<ViewHolder>();
        private readonly List<ItemDecoration> _decorations = new List<ItemDecoration>();
        private Adapter _adapter;
        private LayoutManager _layoutManager;
        private bool _layoutPending;

        public RecyclerView(Context context) : base(context)
        {
        }

        public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public RecyclerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        protected RecyclerView(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        /// <summary>The position last scrolled to (SmoothScrollToPosition / ScrollToPosition), or NoPosition.</summary>
        public int ScrolledToPosition { get; private set; } = NoPosition;

        public Adapter GetAdapter() => _adapter;

        public void SetAdapter(Adapter adapter)
        {
            _adapter?.Detach(this);
            foreach (var holder in _holders)
            {
                RemoveView(holder.ItemView);
            }
            _holders.Clear();
            _adapter = adapter;
            _adapter?.Attach(this);
            RequestItemLayout();
        }

        public LayoutManager GetLayoutManager() => _layoutManager;

        public void SetLayoutManager(LayoutManager layout)
        {
            _layoutManager = layout;
            RequestItemLayout();
        }

        public void AddItemDecoration(ItemDecoration decor)
        {
            _decorations.Add(decor);
            RequestItemLayout();
        }

        public int GetChildAdapterPosition(View child) => _holders.FirstOrDefault(h => h.ItemView == child)?.AdapterPosition ?? NoPosition;

        public ViewHolder FindViewHolderForAdapterPosition(int position)
        {
            // The pending layout runs first, so every position below ItemCount has a holder.
            // Android's RecyclerView finds holders only for items already laid out and attached,
            // and gives null for items off screen.
            LayoutItemsNow();
            return _holders.FirstOrDefault(h => h.AdapterPosition == position);
        }

        /// <summary>
        /// Only the position is recorded and no view moves. RecyclerView scrolls the item into
        /// view.
        /// </summary>
        public void SmoothScrollToPosition(int position) => ScrolledToPosition = position;

        public void ScrollToPosition(int position) => ScrolledToPosition = position;

        /// <summary>Brings the item views up to date with the adapter now (normally done on the UI thread right after a change).</summary>
        public void LayoutItemsNow()
        {
            _layoutPending = false;
            // Items are created and bound whether or not a LayoutManager is set, and the manager's
            // orientation, reverse, stack-from-end and span settings change nothing. Android's
            // RecyclerView lays out no items without a layout manager and places them through it.
            var count = _adapter?.ItemCount ?? 0;
            var state = new State(count);
            for (var position = 0; position < count; position++)
            {
                var type = _adapter.GetItemViewType(position);
                var holder = position < _holders.Count ? _holders[position] : null;
                if (holder == null || holder.ItemViewType != type || holder.NeedsCreate)
                {
                    if (holder != null)
                    {
                        RemoveView(holder.ItemView);
                        _holders.RemoveAt(position);
                    }
                    holder = _adapter.OnCreateViewHolder(this, type);
                    holder.ItemViewType = type;
                    _holders.Insert(position, holder);
                    holder.NeedsBind = true;
                    if (holder.ItemView.Parent is ViewGroup oldParent)
                    {
                        oldParent.RemoveView(holder.ItemView);
                    }
                    AddView(holder.ItemView, position);
                }
                if (holder.NeedsBind || holder.AdapterPosition != position)
                {
                    holder.AdapterPosition = position;
                    holder.NeedsBind = false;
                    _adapter.OnBindViewHolder(holder, position);
                }
                foreach (var decoration in _decorations)
                {
                    // The offsets written into the Rect are discarded, so decorations add no
                    // spacing. Android applies them around each item.
                    decoration.GetItemOffsets(new Rect(), holder.ItemView, this, state);
                }
            }
            while (_holders.Count > count)
            {
                var last = _holders[_holders.Count - 1];
                _holders.RemoveAt(_holders.Count - 1);
                RemoveView(last.ItemView);
            }
        }

        internal void OnItemsInserted(int start, int count)
        {
            for (var i = 0; i < count && start <= _holders.Count; i++)
            {
                _holders.Insert(start, new ViewHolder.Placeholder());
            }
            RequestItemLayout();
        }

        internal void OnItemsRemoved(int start, int count)
        {
            for (var i = 0; i < count && start < _holders.Count; i++)
            {
                var holder = _holders[start];
                _holders.RemoveAt(start);
                if (holder.ItemView != null)
                {
                    RemoveView(holder.ItemView);
                }
            }
            RequestItemLayout();
        }

        internal void OnItemsChanged(int start, int count)
        {
            for (var i = start; i < start + count && i < _holders.Count; i++)
            {
                _holders[i].NeedsBind = true;
            }
            RequestItemLayout();
        }

        internal void OnDataSetChanged()
        {
            foreach (var holder in _holders)
            {
                holder.NeedsBind = true;
            }
            RequestItemLayout();
        }

        private void RequestItemLayout()
        {
            if (_layoutPending)
            {
                return;
            }
            _layoutPending = true;
            Post(() =>
            {
                if (_layoutPending)
                {
                    LayoutItemsNow();
                }
            });
        }

        public abstract class Adapter : Java.Lang.Object
        {
            private readonly List<RecyclerView> _views = new List<RecyclerView>();

            protected Adapter()
            {
            }

            protected Adapter(IntPtr handle, Android.Runtime.JniHandleOwnership transfer)
            {
            }

            public abstract int ItemCount { get; }

            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);

            public abstract void OnBindViewHolder(ViewHolder holder, int position);

            public virtual int GetItemViewType(int position) => 0;

            public void NotifyDataSetChanged() => _views.ToList().ForEach(v => v.OnDataSetChanged());

            public void NotifyItemInserted(int position) => NotifyItemRangeInserted(position, 1);

            public void NotifyItemRangeInserted(int positionStart, int itemCount) => _views.ToList().ForEach(v => v.OnItemsInserted(positionStart, itemCount));

            public void NotifyItemRemoved(int position) => _views.ToList().ForEach(v => v.OnItemsRemoved(position, 1));

            public void NotifyItemChanged(int position) => _views.ToList().ForEach(v => v.OnItemsChanged(position, 1));

            internal void Attach(RecyclerView view) => _views.Add(view);

            internal void Detach(RecyclerView view) => _views.Remove(view);
        }

        public class ViewHolder : Java.Lang.Object
        {
            public ViewHolder(View itemView)
            {
                ItemView = itemView ?? throw new ArgumentNullException(nameof(itemView));
            }

            protected ViewHolder(IntPtr handle, Android.Runtime.JniHandleOwnership transfer)
            {
            }

            private ViewHolder()
            {
            }

            public View ItemView { get; }
            public int AdapterPosition { get; internal set; } = NoPosition;
            public int LayoutPosition => AdapterPosition;
            public int ItemViewType { get; internal set; }
            internal bool NeedsBind { get; set; }
            internal virtual bool NeedsCreate => false;

            internal sealed class Placeholder : ViewHolder
            {
                internal override bool NeedsCreate => true;
            }
        }

        public abstract class ItemDecoration : Java.Lang.Object
        {
            public virtual void GetItemOffsets(Rect outRect, View view, RecyclerView parent, State state)
            {
            }
        }

        public class State : Java.Lang.Object
        {
            internal State(int itemCount)
            {
                ItemCount = itemCount;
            }

            public int ItemCount { get; }
        }

        public abstract class LayoutManager : Java.Lang.Object
        {
            public virtual bool CanScrollVertically() => false;

            public virtual bool CanScrollHorizontally() => false;
        }
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;

        public LinearLayoutManager(Context context) : this(context, Vertical, false)
        {
        }

        public LinearLayoutManager(Context context, int orientation, bool reverseLayout)
        {
            Orientation = orientation;
            ReverseLayout = reverseLayout;
        }

        public int Orientation { get; set; }
        public bool ReverseLayout { get; set; }
        public bool StackFromEnd { get; set; }

        public override bool CanScrollVertically() => Orientation == Vertical;

        public override bool CanScrollHorizontally() => Orientation == Horizontal;
    }

    public class GridLayoutManager : LinearLayoutManager
    {
        public GridLayoutManager(Context context, int spanCount) : base(context)
        {
            SpanCount = spanCount;
        }

        public int SpanCount { get; set; }
    }
}

namespace AndroidX.ViewPager.Widget
{
    public abstract class PagerAdapter : Java.Lang.Object
    {
        public const int PositionUnchanged = -1;
        public const int PositionNone = -2;

        private readonly List<ViewPager> _pagers = new List<ViewPager>();

        public abstract int Count { get; }

        public abstract bool IsViewFromObject(View view, Java.Lang.Object @object);

        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position) =>
            throw new NotSupportedException("Required method InstantiateItem was not overridden");

        public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) =>
            throw new NotSupportedException("Required method DestroyItem was not overridden");

        public virtual int GetItemPosition(Java.Lang.Object @object) => PositionUnchanged;

        public void NotifyDataSetChanged() => _pagers.ToList().ForEach(p => p.DataSetChanged());

        internal void Attach(ViewPager pager) => _pagers.Add(pager);

        internal void Detach(ViewPager pager) => _pagers.Remove(pager);
    }

    /// <summary>Keeps the pages within OffscreenPageLimit of the current one instantiated.</summary>
    public class ViewPager : ViewGroup
    {
        private readonly Dictionary<int, Java.Lang.Object> _items = new Dictionary<int, Java.Lang.Object>();
        private PagerAdapter _adapter;
        private int _currentItem;

        public ViewPager(Context context) : base(context)
        {
        }

        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected ViewPager(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        /// <summary>
        /// A value below 1 is used as given here, so 0 keeps only the current page instantiated.
        /// Android's ViewPager raises any limit below 1 to 1.
        /// </summary>
        public int OffscreenPageLimit { get; set; } = 1;

        public int CurrentItem
        {
            get => _currentItem;
            set => SetCurrentItem(value, true);
        }

        public PagerAdapter Adapter
        {
            get => _adapter;
            set
            {
                if (_adapter != null)
                {
                    foreach (var item in _items.ToList())
                    {
                        _adapter.DestroyItem(this, item.Key, item.Value);
                    }
                    _items.Clear();
                    _adapter.Detach(this);
                }
                _adapter = value;
                _currentItem = 0;
                _adapter?.Attach(this);
                Populate();
            }
        }

        public event EventHandler<PageSelectedEventArgs> PageSelected;

        /// <summary>
        /// The smoothScroll flag is ignored and the page changes at once, without the animated
        /// scroll Android runs when it is true.
        /// </summary>
        public void SetCurrentItem(int item, bool smoothScroll)
        {
            if (_adapter == null || _adapter.Count == 0)
            {
                return;
            }
            item = Math.Max(0, Math.Min(item, _adapter.Count - 1));
            var changed = item != _currentItem;
            _currentItem = item;
            Populate();
            if (changed)
            {
                PageSelected?.Invoke(this, new PageSelectedEventArgs(item));
            }
        }

        internal void DataSetChanged()
        {
            foreach (var item in _items.ToList())
            {
                // A page whose adapter reports a new position stays under its old key here.
                // Android's ViewPager moves it to that new position.
                var newPosition = _adapter.GetItemPosition(item.Value);
                if (newPosition == PagerAdapter.PositionNone || item.Key >= _adapter.Count)
                {
                    _adapter.DestroyItem(this, item.Key, item.Value);
                    _items.Remove(item.Key);
                }
            }
            if (_currentItem >= _adapter.Count)
            {
                _currentItem = Math.Max(0, _adapter.Count - 1);
            }
            Populate();
        }

        private void Populate()
        {
            if (_adapter == null)
            {
                return;
            }
            var first = Math.Max(0, _currentItem - OffscreenPageLimit);
            var last = Math.Min(_adapter.Count - 1, _currentItem + OffscreenPageLimit);
            foreach (var item in _items.Where(i => i.Key < first || i.Key > last).ToList())
            {
                _adapter.DestroyItem(this, item.Key, item.Value);
                _items.Remove(item.Key);
            }
            // The adapter gets only InstantiateItem and DestroyItem calls. Android's ViewPager
            // also brackets each pass with startUpdate and finishUpdate and marks the primary
            // item.
            for (var position = first; position <= last; position++)
            {
                if (!_items.ContainsKey(position))
                {
                    _items[position] = _adapter.InstantiateItem(this, position);
                }
            }
        }

        public class PageSelectedEventArgs : EventArgs
        {
            public PageSelectedEventArgs(int position)
            {
                Position = position;
            }

            public int Position { get; }
        }
    }
}

namespace AndroidX.ConstraintLayout.Widget
{
    public class ConstraintLayout : ViewGroup
    {
        public ConstraintLayout(Context context) : base(context)
        {
        }

        public ConstraintLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public ConstraintLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);

        /// <summary>ViewGroup's crude frame, then each child at its biases: margin + bias × (the room left beside it). No constraint is solved.</summary>
        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            base.OnLayout(changed, left, top, right, bottom);
            for (var i = 0; i < ChildCount; i++)
            {
                var child = GetChildAt(i);
                if (child.LayoutParameters is LayoutParams p)
                {
                    int x = p.LeftMargin + (int)(p.HorizontalBias * (right - left - p.LeftMargin - p.RightMargin - child.Width));
                    int y = p.TopMargin + (int)(p.VerticalBias * (bottom - top - p.TopMargin - p.BottomMargin - child.Height));
                    child.Layout(x, y, x + child.Width, y + child.Height);
                }
            }
        }

        public new class LayoutParams : MarginLayoutParams
        {
            private static readonly Regex ConnectionAttribute = new Regex("^layout_constraint(Left|Right|Top|Bottom|Baseline|Start|End)_to(Left|Right|Top|Bottom|Baseline|Start|End)Of$");

            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public LayoutParams(Context context, IAttributeSet attrs) : base(context, attrs)
            {
                if (attrs == null)
                {
                    return;
                }
                for (var i = 0; i < attrs.AttributeCount; i++)
                {
                    var name = attrs.GetAttributeName(i);
                    var value = attrs.GetAttributeValue(i);
                    var match = ConnectionAttribute.Match(name);
                    if (match.Success)
                    {
                        var target = value == "parent" ? ConstraintSet.ParentId : ResourceRegistry.GetIdentifier(value, null);
                        Connections[ConstraintSet.SideOf(match.Groups[1].Value)] = (target, ConstraintSet.SideOf(match.Groups[2].Value), 0);
                        continue;
                    }
                    // Only connections, guideline values and biases are read. Other constraint
                    // attributes, such as dimension ratios, chains and constrained sizes, are
                    // ignored, while ConstraintLayout applies them.
                    switch (name)
                    {
                        case "layout_constraintGuide_percent": GuidePercent = float.Parse(value, CultureInfo.InvariantCulture); break;
                        case "layout_constraintGuide_begin": GuideBegin = (int)Math.Round(ReadDimension(context, value)); break;
                        case "layout_constraintHorizontal_bias": HorizontalBias = float.Parse(value, CultureInfo.InvariantCulture); break;
                        case "layout_constraintVertical_bias": VerticalBias = float.Parse(value, CultureInfo.InvariantCulture); break;
                    }
                }
            }

            /// <summary>
            /// GuidePercent and GuideBegin are stored but OnLayout never uses them. A Guideline is
            /// therefore not moved to its begin offset or percentage as it is in ConstraintLayout.
            /// </summary>
            public float GuidePercent { get; set; } = -1f;
            public int GuideBegin { get; set; } = -1;
            public float HorizontalBias { get; set; } = 0.5f;
            public float VerticalBias { get; set; } = 0.5f;

            /// <summary>Side → (target view id or ConstraintSet.ParentId, target side, margin).</summary>
            public Dictionary<int, (int targetId, int targetSide, int margin)> Connections { get; } = new Dictionary<int, (int, int, int)>();
        }
    }

    public class Guideline : View
    {
        public Guideline(Context context) : base(context)
        {
        }

        public Guideline(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public void SetGuidelineBegin(int margin) => Params().GuideBegin = margin;

        public void SetGuidelinePercent(float ratio) => Params().GuidePercent = ratio;

        private ConstraintLayout.LayoutParams Params()
        {
            if (!(LayoutParameters is ConstraintLayout.LayoutParams p))
            {
                p = new ConstraintLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                LayoutParameters = p;
            }
            return p;
        }
    }

    /// <summary>A copy of the constraints of a ConstraintLayout's children, changed and applied back.</summary>
    public class ConstraintSet : Java.Lang.Object
    {
        public const int ParentId = 0;
        public const int Left = 1;
        public const int Right = 2;
        public const int Top = 3;
        public const int Bottom = 4;
        public const int Baseline = 5;
        public const int Start = 6;
        public const int End = 7;

        private readonly Dictionary<int, Constraint> _constraints = new Dictionary<int, Constraint>();

        public void Clone(ConstraintLayout constraintLayout)
        {
            _constraints.Clear();
            for (var i = 0; i < constraintLayout.ChildCount; i++)
            {
                var child = constraintLayout.GetChildAt(i);
                if (child.Id == -1)
                {
                    throw new InvalidOperationException("All children of ConstraintLayout must have ids to use ConstraintSet");
                }
                var constraint = Get(child.Id);
                if (child.LayoutParameters is ConstraintLayout.LayoutParams p)
                {
                    foreach (var c in p.Connections)
                    {
                        constraint.Connections[c.Key] = c.Value;
                    }
                    // Clone copies only connections and biases. ConstraintSet also copies each
                    // child's sizes, margins, visibility and other constraint properties.
                    constraint.HorizontalBias = p.HorizontalBias;
                    constraint.VerticalBias = p.VerticalBias;
                }
            }
        }

        public void Clone(Context context, int constraintLayoutId)
        {
            var layout = LayoutInflater.From(context).Inflate(constraintLayoutId, null) as ConstraintLayout
                         ?? throw new InvalidOperationException("The layout is not a ConstraintLayout.");
            Clone(layout);
        }

        public void Connect(int startId, int startSide, int endId, int endSide) => Connect(startId, startSide, endId, endSide, 0);

        public void Connect(int startId, int startSide, int endId, int endSide, int margin) =>
            Get(startId).Connections[startSide] = (endId, endSide, margin);

        public void Clear(int viewId, int anchor) => Get(viewId).Connections.Remove(anchor);

        public void SetHorizontalBias(int viewId, float bias) => Get(viewId).HorizontalBias = bias;

        public void SetVerticalBias(int viewId, float bias) => Get(viewId).VerticalBias = bias;

        public void ApplyTo(ConstraintLayout constraintLayout)
        {
            for (var i = 0; i < constraintLayout.ChildCount; i++)
            {
                var child = constraintLayout.GetChildAt(i);
                if (!_constraints.TryGetValue(child.Id, out var constraint))
                {
                    continue;
                }
                if (!(child.LayoutParameters is ConstraintLayout.LayoutParams p))
                {
                    var old = child.LayoutParameters;
                    p = new ConstraintLayout.LayoutParams(old?.Width ?? ViewGroup.LayoutParams.WrapContent, old?.Height ?? ViewGroup.LayoutParams.WrapContent);
                    child.LayoutParameters = p;
                }
                // For a child that already has ConstraintLayout params, these are changed in place
                // and no new layout is requested. ConstraintSet.applyTo triggers a relayout of the
                // ConstraintLayout.
                p.Connections.Clear();
                foreach (var c in constraint.Connections)
                {
                    p.Connections[c.Key] = c.Value;
                }
                p.HorizontalBias = constraint.HorizontalBias;
                p.VerticalBias = constraint.VerticalBias;
            }
        }

        internal static int SideOf(string name)
        {
            switch (name)
            {
                case "Left": return Left;
                case "Right": return Right;
                case "Top": return Top;
                case "Bottom": return Bottom;
                case "Baseline": return Baseline;
                case "Start": return Start;
                default: return End;
            }
        }

        private Constraint Get(int id)
        {
            if (!_constraints.TryGetValue(id, out var constraint))
            {
                constraint = new Constraint();
                _constraints[id] = constraint;
            }
            return constraint;
        }

        private sealed class Constraint
        {
            public Dictionary<int, (int targetId, int targetSide, int margin)> Connections { get; } = new Dictionary<int, (int, int, int)>();
            public float HorizontalBias { get; set; } = 0.5f;
            public float VerticalBias { get; set; } = 0.5f;
        }
    }
}

namespace AndroidX.Core.App
{
    public class NotificationCompat : Java.Lang.Object
    {
        public class Builder : Java.Lang.Object
        {
            private readonly Notification _notification = new Notification();

            public Builder(Context context, string channelId)
            {
                _notification.ChannelId = channelId;
            }

            public Builder SetContentTitle(string title)
            {
                _notification.Title = title;
                return this;
            }

            public Builder SetContentText(string text)
            {
                _notification.Text = text;
                return this;
            }

            public Builder SetSmallIcon(int icon)
            {
                _notification.SmallIcon = icon;
                return this;
            }

            public Builder SetLargeIcon(Bitmap icon)
            {
                _notification.LargeIcon = icon;
                return this;
            }

            public Builder SetContentIntent(PendingIntent intent)
            {
                _notification.ContentIntent = intent;
                return this;
            }

            public Builder SetDefaults(int defaults)
            {
                _notification.Defaults = defaults;
                return this;
            }

            public Builder SetAutoCancel(bool autoCancel)
            {
                _notification.AutoCancel = autoCancel;
                return this;
            }

            /// <summary>
            /// Build returns the same Notification each time, so builder calls made after Build
            /// also change a notification already built. NotificationCompat.Builder.build makes a
            /// new one per call.
            /// </summary>
            public Notification Build() => _notification;
        }
    }
}

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        /// <summary>The ARGB value of a color resource (values/colors.xml).</summary>
        public static int GetColor(Context context, int id) => context.Resources.GetColorValue(id);
    }
}

namespace AndroidX.Core.OS
{
    public static class ConfigurationCompat
    {
        /// <summary>
        /// The list holds only Configuration.Locale. On newer Android versions the compat list
        /// carries every locale of the configuration.
        /// </summary>
        public static LocaleListCompat GetLocales(Configuration configuration) => new LocaleListCompat(configuration.Locale);
    }

    public class LocaleListCompat : Java.Lang.Object
    {
        private readonly Java.Util.Locale[] _locales;

        internal LocaleListCompat(params Java.Util.Locale[] locales)
        {
            _locales = locales;
        }

        public int Size() => _locales.Length;

        public Java.Util.Locale Get(int index) => index >= 0 && index < _locales.Length ? _locales[index] : null;
    }
}

namespace AndroidX.Core.Graphics
{
    internal static class NamespaceMarker
    {
    }
}

namespace AndroidX.Transitions
{
    public static class TransitionManager
    {
        /// <summary>Transitions end at once: the next changes simply apply.</summary>
        public static void BeginDelayedTransition(ViewGroup sceneRoot)
        {
        }
    }
}
