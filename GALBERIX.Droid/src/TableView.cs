/*
 * Builds the Android views that draw game tables: a table view with a fixed header and a recycled
 * list of rows and section titles, the row view that lays out its cells, cell views for bids,
 * player info, avatars and strength, and a swipeable pager of tab views. GTTableView keeps the row
 * list and passes that same list to GTTableViewAdapter, which makes GTTableRowView or section
 * holders per item type. A row view builds its cells once from the HeaderRow and then fills them
 * by index on each bind. HeaderRow must be set before Rows, because setting Rows builds the header
 * and the adapter from it. Row colours come from the row's background kind, its selection and
 * whether its list position is even.
 */
using Android.Content;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using AndroidX.ViewPager.Widget;
using GALBERIX.Core;
using System;
using System.Collections.Generic;
using TableRow = GALBERIX.Core.TableRow;

namespace GALBERIX.Droid
{
    /// <summary>
    /// Horizontal row whose children are cell views created once by CreateCells and refilled on
    /// every Update; taps and long presses are sent to the commands of the bound TableRow.
    /// </summary>
    public class GTTableRowView : LinearLayout
    {
        /// <summary>
        /// Row last passed to Update; the click handlers and SetIsEven read it, so it must be set
        /// before either runs.
        /// </summary>
        TableRow _row;

        public TableRow Row
        {
            get
            {
                return _row;
            }
            // The setter goes through Update, so it needs a non-null row and refreshes every cell.
            set
            {
                Update(value);
            }
        }

        public GTTableRowView(Context context) : base(context)
        {
            Initialize();
        }

        public GTTableRowView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public GTTableRowView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        private void Initialize()
        {
            Orientation = Orientation.Horizontal;
            // 5 dp of horizontal padding on both sides, converted to pixels for this device.
            int paddingH = 5.FromDPToPx(Context);
            this.SetPadding(paddingH , 0, paddingH, 0);
            // Handlers are attached once here, so rebinding a recycled row to another TableRow
            // needs no new handlers; they read _row at the time of the tap.
            Click += OnRowClick;
            LongClick += OnRowLongClick;
        }

        /// <summary>
        /// Runs the row's command first and only then tells the TutorialManager, and only when a
        /// tutorial id is set and ActivateTutorialControlOnTap is true.
        /// </summary>
        void OnRowClick(object sender, EventArgs e)
        {
            if (_row == null)
            {
                return;
            }

            // CanExecute is checked with the same parameter that Execute receives, so a command
            // that refuses it is skipped without error.
            if (_row.Command != null && _row.Command.CanExecute(_row.CommandParameter))
            {
                _row.Command.Execute(_row.CommandParameter);
            }

            if (!string.IsNullOrEmpty(_row.TutorialControlId) && _row.ActivateTutorialControlOnTap)
            {
                TutorialManager.Instance.ControlActivated(_row.TutorialControlId);
            }
        }

        /// <summary>
        /// A long press uses the same CommandParameter as a tap but a separate command; rows
        /// without LongPressCommand ignore it.
        /// </summary>
        void OnRowLongClick(object sender, EventArgs e)
        {
            if (_row == null)
            {
                return;
            }

            if (_row.LongPressCommand != null && _row.LongPressCommand.CanExecute(_row.CommandParameter))
            {
                _row.LongPressCommand.Execute(_row.CommandParameter);
            }
        }

        /// <summary>
        /// Picks the row background. A selected row is always grey, whatever its background kind or
        /// parity. Otherwise PlayoffTop gives blue or light blue, Playoff gold or light gold,
        /// Relegation pink or light pink, and any other kind white or light grey, with the stronger
        /// shade on even rows. For example a Playoff row at adapter position 2 gets gold and one at
        /// position 3 light gold.
        /// </summary>
        public void SetIsEven(bool isEven)
        {
            int backgroundId;
            if (isEven && _row.IsSelected == false && _row.Background == TableRowBackground.PlayoffTop)
            {
                backgroundId = Resource.Drawable.table_row_bg_selector_blue;
            }
            else if (!isEven && _row.IsSelected == false && _row.Background == TableRowBackground.PlayoffTop)
            {
                backgroundId = Resource.Drawable.table_row_bg_selector_light_blue;
            }
            else if (isEven && _row.IsSelected == false && _row.Background == TableRowBackground.Playoff)
            {
                backgroundId = Resource.Drawable.table_row_bg_selector_gold;
            }
            else if (!isEven && _row.IsSelected == false && _row.Background == TableRowBackground.Playoff)
            {
                backgroundId = Resource.Drawable.table_row_bg_selector_light_gold;
            }
            else if (isEven && _row.IsSelected == false && _row.Background == TableRowBackground.Relegation)
            {
                backgroundId = Resource.Drawable.table_row_bg_selector_pink;
            }
            else if (!isEven && _row.IsSelected == false && _row.Background == TableRowBackground.Relegation)
            {
                backgroundId = Resource.Drawable.table_row_bg_selector_light_pink;
            }
            else if (isEven && _row.IsSelected == false)
            {
                backgroundId = Resource.Drawable.table_row_bg_selector_white;
            }
            else if (!isEven && _row.IsSelected == false)
            {
                backgroundId = Resource.Drawable.table_row_bg_selector_light_grey;
            }
            else
            {
                backgroundId = Resource.Drawable.table_row_bg_selector_grey;
            }
            SetBackgroundResource(backgroundId);
        }

        /// <summary>
        /// Tries to create cells for given header row.
        /// </summary>
        /// <param name="headerRow">Its cells define the type and width of the created cells.</param>
        /// <param name="isHeader">Indicates whether row is a header or not.</param>
        /// <param name="rowHeight">Row height in dp; a negative value keeps the current layout parameters.</param>
        public void CreateCells(HeaderRow headerRow, bool isHeader, int rowHeight)
        {
            // The header row always fills its container's height; body rows get the fixed height
            // converted from dp.
            if (rowHeight > -1)
            {
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, isHeader? ViewGroup.LayoutParams.MatchParent : rowHeight.FromDPToPx(Context));
            }

            // Rows are never shorter than 30 dp, even if rowHeight is smaller.
            SetMinimumHeight(30.FromDPToPx(Context));

            // The header stays disabled; body rows are enabled here and set again in Update from
            // whether they have a command.
            Enabled = !isHeader;

            if (headerRow.Cells != null)
            {
                foreach (var cell in headerRow.Cells)
                {
                    View cellView;
                    // The header uses a plain text cell for every column, while body rows build
                    // the view for each cell's type, so the column layout is the same in both.
                    if (isHeader)
                    {
                        cellView = LayoutInflater.From(Context).Inflate(Resource.Layout.table_text_cell_view, null, false);
                    }
                    else
                    {
                        cellView = GetCellView(cell.CellType);
                    }

                    // A square cell is as wide as the row is high, so its width does not depend on
                    // the table width. With the default RowHeight of 40 it is 40 dp wide.
                    if (cell.IsSquare)
                    {
                        int size = rowHeight.FromDPToPx(Context);
                        cellView.SetMinimumWidth(size);
                        cellView.LayoutParameters = new LinearLayout.LayoutParams(size, ViewGroup.LayoutParams.MatchParent);
                    }
                    else
                    {
                        // Zero width with a weight shares the space left after padding and square
                        // cells in proportion to cell.Width. Widths 1, 2 and 1 give 25%, 50% and
                        // 25%.
                        cellView.LayoutParameters = new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.MatchParent, cell.Width);
                    }

                    // Only header cells get their text here; body cell text comes later from
                    // Update.
                    if (isHeader && string.IsNullOrEmpty(cell.Text) == false)
                    {
                        var textView = cellView as TextView;
                        if (textView != null)
                        {
                            textView.Text = cell.Text;
                            textView.Gravity = cell.Alignment.ToGravity();
                        }
                    }
                    // Children are added in HeaderRow order; Update depends on this order to pair
                    // each child with the row cell at the same index.
                    AddView(cellView);
                }
            }
        }

        /// <summary>
        /// Maps a cell type to a new cell view; any type not listed, plain text included, becomes a
        /// TextCellView.
        /// </summary>
        View GetCellView(CellType cellType)
        {
            switch (cellType)
            {
                case CellType.Avatar:
                    return new PlayerRoundAvatar(Context);
                case CellType.TextTimer:
                    return new TextTimer(Context);
                case CellType.Strength:
                    return new StrengthView(Context);
                case CellType.Button:
                    return new ButtonCellView(Context);
                case CellType.NameBid:
                    return new NameBidView(Context);
                case CellType.TimerOnly:
                    return new BaseTimer(Context);
                case CellType.ImageButton:
                    return new ImageButtonCellView(Context);
                case CellType.PlayerInfo:
                    return new PlayerInfoCellView(Context);
                case CellType.TeamInfo:
                    return new TeamInfoCellView(Context);
                case CellType.TitleSubtitle:
                    return new TitleSubtitleCellView(Context);
                case CellType.MultiText:
                    return new MultiTextCellView(Context);
                case CellType.Image:
                    return new ImageCellView(Context);
                case CellType.ImageText:
                    return new ImageTextCellView(Context);
                case CellType.ButtonTimer:
                    return new ButtonTimerCellView(Context);
                default:
                    return new TextCellView(Context);
            }
        }

        public void Update(TableRow row)
        {
            _row = row;
            // The tutorial control id is kept in Tag, or the Tag is cleared, so a recycled view
            // does not keep the id of the row it showed before.
            Tag = string.IsNullOrEmpty(row.TutorialControlId) == false ? row.TutorialControlId : null;
            // Only rows with a tap or long-press command are enabled.
            Enabled = _row.Command != null || _row.LongPressCommand != null;
            // Cells are paired by index with the children from CreateCells. GetChildAt returns
            // null past the last child, and children that are not ICellView are skipped, so extra
            // row cells are ignored.
            for (int i = 0; i < row.Cells.Count; i++)
            {
                var childView = GetChildAt(i) as ICellView;
                childView?.Update(row.Cells[i]);
            }
        }
    }

    /// <summary>
    /// Table with a header drawn from HeaderRow above a RecyclerView of rows, plus a label shown
    /// when there are no rows.
    /// </summary>
    public class GTTableView : FrameLayout
    {
        FrameLayout _header;
        RecyclerView _listView;
        TextView _messageLabel;

        public HeaderRow HeaderRow { get; set; }

        /// <summary>
        /// The list instance is never replaced; the adapter keeps a reference to it, so changes
        /// made through Rows reach the adapter after a notify.
        /// </summary>
        readonly List<ITableRow> _rows = new List<ITableRow>();

        public List<ITableRow> Rows
        {
            get
            {
                return _rows;
            }
            // Copies the given items into the kept list; null clears the table. HeaderRow must
            // already be set, or Update throws.
            set
            {
                var items = value != null ? new List<ITableRow>(value) : null;
                _rows.Clear();
                if (items != null)
                {
                    _rows.AddRange(items);
                }

                // Update must run before the message check so the header and adapter exist when
                // the list first gets rows.
                Update();
                UpdateNoDataMessage();
            }
        }

        /// <summary>
        /// The text is kept on the label itself; the label shows only when this text is non-empty
        /// and there are no rows.
        /// </summary>
        public string NoDataMessage
        {
            get
            {
                return _messageLabel.Text;
            }
            set
            {
                _messageLabel.Text = value;
                UpdateNoDataMessage();
            }
        }

        /// <summary>
        /// Row height in dp, read when the header is built and when the adapter is created.
        /// Changing it later does not affect rows or headers that already exist.
        /// </summary>
        public int RowHeight { get; set; } = 40;

        GTTableViewAdapter _adapter;

        public GTTableView(Context context) : base(context)
        {
            Initialize();
        }

        public GTTableView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public GTTableView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        void Initialize()
        {
            var view = LayoutInflater.From(Context).Inflate(Resource.Layout.table_view, this, true);
            _header = view.FindViewById<FrameLayout>(Resource.Id.header);
            _messageLabel = view.FindViewById<TextView>(Resource.Id.message_label);
            _listView = view.FindViewById<RecyclerView>(Resource.Id.list);
            // The layout manager gets IsInEditMode, so it can act differently in the layout
            // designer.
            _listView.SetLayoutManager(new GTListViewLayoutManager(Context, IsInEditMode));
        }

        public void ScrollToPosition(int index)
        {
            _listView.SmoothScrollToPosition(index);
        }

        /// <summary>
        /// Builds the header and the adapter on the first call and only notifies the adapter after
        /// that. HeaderRow is needed because its cells set the type and width of every column.
        /// </summary>
        void Update()
        {
            if (HeaderRow == null)
            {
                throw new NullReferenceException("Header row should not be null - it is used to calculate cells width");
            }

            // The header is built only once; a HeaderRow set later changes neither the header nor
            // the adapter, which kept the first one.
            if (_header.ChildCount == 0)
            {
                var header = new GTTableRowView(Context);
                header.CreateCells(HeaderRow, true, RowHeight);
                _header.AddView(header);
            }

            // The adapter captures HeaderRow, Rows and RowHeight when it is created, so they must
            // be set before the first Rows assignment.
            if (_adapter == null)
            {
                _adapter = new GTTableViewAdapter(this);
                _listView.SetAdapter(_adapter);
            }
            else
            {
                _adapter.NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// The height is given in dp; the current pixel width is kept, and it is 0 if the header
        /// has not been laid out yet.
        /// </summary>
        public void SetHeaderHeight(int value)
        {
            _header.LayoutParameters = new LinearLayout.LayoutParams(_header.Width, value.FromDPToPx(Context));
        }

        public void SetHeaderColor(int colorId)
        {
            _header.SetBackgroundResource(colorId);
        }

        /// <summary>
        /// Shows the message only when it has text and the row list is empty; otherwise the label
        /// is hidden.
        /// </summary>
        void UpdateNoDataMessage()
        {
            _messageLabel.Visibility = (string.IsNullOrEmpty(_messageLabel.Text) == false &&
                                        (Rows == null || Rows.Count == 0)).ToVisibility();
        }

        /// <summary>
        /// Searches only the row views currently attached to the list, comparing rows by reference.
        /// If the row is scrolled off screen, location is left unchanged.
        /// </summary>
        public void GetItemLocation(ITableRow row, int[] location)
        {
            for (int i = 0; i < _listView.ChildCount; i++)
            {
                var childView = _listView.GetChildAt(i);
                var rowView = childView as GTTableRowView;
                if (rowView != null && rowView.Row == row)
                {
                    childView.GetLocationOnScreen(location);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Adapter over the table's row list: view type 0 for table rows, 1 for section rows.
    /// </summary>
    public class GTTableViewAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// The same list object that GTTableView.Rows returns, so clearing and refilling it there
        /// is seen here.
        /// </summary>
        readonly List<ITableRow> _rows;
        readonly Context _context;
        readonly HeaderRow _headerRow;
        readonly int _rowHeight;

        public override int ItemCount
        {
            get
            {
                return _rows?.Count ?? 0;
            }
        }

        /// <summary>
        /// Header, row list and row height are read once here and never again.
        /// </summary>
        public GTTableViewAdapter(GTTableView tableView)
        {
            _context = tableView.Context;
            _headerRow = tableView.HeaderRow;
            _rows = tableView.Rows;
            _rowHeight = tableView.RowHeight;
        }

        /// <summary>
        /// Positions outside the list are ignored instead of throwing, so a stale position after
        /// the list was refilled does nothing.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if (position < 0 || position >= _rows.Count)
            {
                return;
            }

            var rowVH = holder as GTTableViewHolder;
            if (rowVH != null)
            {
                // Parity comes from the absolute position, section rows included. A section at
                // position 0 makes the first table row, at position 1, count as odd.
                rowVH.Update(_rows[position] as TableRow, position % 2 == 0);
                return;
            }

            var sectionVH = holder as GTTableSectionViewHolder;
            sectionVH?.Update(_rows[position] as SectionRow);
        }

        /// <summary>
        /// Each new row holder builds its full set of cells from the header row; recycled holders
        /// keep those cells and are only refilled on bind.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            if (viewType == 0)
            {
                var rowView = new GTTableRowView(_context);
                rowView.CreateCells(_headerRow, false, _rowHeight);
                return new GTTableViewHolder(rowView);
            }
            else
            {
                var sectionView = LayoutInflater.From(_context).Inflate(Resource.Layout.table_section_view, null, false);
                return new GTTableSectionViewHolder(sectionView);
            }
        }

        /// <summary>
        /// Must agree with the holder types used in OnBindViewHolder: SectionRow items become
        /// section holders, all others table rows.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            return _rows[position] is SectionRow ? 1 : 0;
        }
    }

    /// <summary>
    /// Holder for a section title line, coloured by the section's background kind.
    /// </summary>
    public class GTTableSectionViewHolder : RecyclerView.ViewHolder
    {
        /// <summary>
        /// Section backgrounds must be one of these four keys; the indexer in Update throws for any
        /// other value.
        /// </summary>
        static Dictionary<TableRowBackground, int> _tableSectionBackgroundColors = new Dictionary<TableRowBackground, int>
    {
        { TableRowBackground.Default, Resource.Color.table_section_normal },
        { TableRowBackground.PlayoffTop, Resource.Color.table_section_playoff_top },
        { TableRowBackground.Playoff, Resource.Color.table_section_playoff },
        { TableRowBackground.Relegation, Resource.Color.table_section_relegation }
    };

        public GTTableSectionViewHolder(View itemView) : base(itemView)
        {
        }

        public void Update(SectionRow section)
        {
            var sectionView = ItemView as TextView;
            if (sectionView != null)
            {
                // The view was inflated without a parent and so has no layout parameters; it is
                // set to full width and wrap height on every bind.
                sectionView.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                sectionView.Text = section.Name;
                sectionView.Gravity = section.Alignment.ToGravity();
                // Looks up the colour resource for the background and turns it into a colour for
                // this context.
                sectionView.SetBackgroundColor(_tableSectionBackgroundColors.GetValueOrDefault(section.Background, Resource.Color.table_section_normal).ToColor(sectionView.Context));
            }
        }
    }

    public class GTTableViewHolder : RecyclerView.ViewHolder
    {
        public GTTableViewHolder(View itemView) : base(itemView)
        {
        }

        /// <summary>
        /// Update must come before SetIsEven, because SetIsEven reads the row that Update stores.
        /// </summary>
        public void Update(TableRow row, bool isEven)
        {
            var tr = ItemView as GTTableRowView;
            if (tr != null)
            {
                tr.Update(row);
                tr.SetIsEven(isEven);
            }
        }
    }

    /// <summary>
    /// Shows a name and a "currency sign, bid, splitter, club" line, with the amount in red and the
    /// club in black, or in grey when there is no bid.
    /// </summary>
    public class NameBidView : FrameLayout, ICellView
    {
        TextView _nameView;
        TextView _bidClubView;
        decimal _bid;
        string _club;
        /// <summary>
        /// Setting Bid or Club redraws the line right away. Update sets both in turn, so the line
        /// is drawn twice per bind.
        /// </summary>
        public decimal Bid
        {
            get
            {
                return _bid;
            }
            set
            {
                _bid = value;
                Update();
            }
        }
        public string Club
        {
            get
            {
                return _club;
            }
            set
            {
                _club = value;
                Update();
            }
        }

        public NameBidView(Context context) : base(context)
        {
            Initialize();
        }

        public NameBidView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public NameBidView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Initialize();
        }

        public NameBidView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            Initialize();
        }

        protected NameBidView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Initialize();
        }

        void Initialize()
        {
            var view = ChildCount > 0 ? this : LayoutInflater.From(Context).Inflate(Resource.Layout.namebid_view, this, true);
            _nameView = view.FindViewById<TextView>(Resource.Id.name);
            _bidClubView = view.FindViewById<TextView>(Resource.Id.bid_club);
        }

        /// <summary>
        /// Builds the spannable line from Bid and Club. With a sign of s characters, a formatted
        /// bid of b characters and a splitter of p characters, red covers 0 to s+b and the club
        /// colour covers s+b+p to the end.
        /// </summary>
        void Update()
        {
            var color = Resource.Color.black.ToColor(Context);

            // With no club, the Club setter stores the translated no-bids text and calls Update
            // again. That nested call draws the line in black, then this call redraws it in grey.
            // Club keeps the placeholder text afterwards.
            if (string.IsNullOrEmpty(Club))
            {
                Club = "NoBidsText".Translate();
                color = Resource.Color.grey.ToColor(Context);
            }

            // N0 gives a whole number with group separators from the current culture, so
            // bid.Length changes with culture and size. For example 12500 becomes "12,500" with
            // six characters.
            string bid = Bid.ToString("N0");
            var formattedText = new SpannableString(Constants.CURRENCY_SIGN + bid + 
                                                    Constants.CLUB_SPLITTER + Club);
            // The red span covers the currency sign and the digits, which come first in the text.
            formattedText.SetSpan(new ForegroundColorSpan(Resource.Color.red.ToColor(Context)),
                0, bid.Length + Constants.CURRENCY_SIGN.Length, SpanTypes.ExclusiveExclusive);
            // The club span skips the splitter, so the splitter keeps the default text colour.
            formattedText.SetSpan(new ForegroundColorSpan(color),
                bid.Length + Constants.CURRENCY_SIGN.Length + Constants.CLUB_SPLITTER.Length,
                bid.Length + Constants.CURRENCY_SIGN.Length + Club.Length + Constants.CLUB_SPLITTER.Length,
                SpanTypes.ExclusiveExclusive);

            _bidClubView.SetText(formattedText, TextView.BufferType.Spannable);
        }

        /// <summary>
        /// Cells that are not NameBidCell are ignored. The name is set directly, bid and club
        /// through their redrawing setters.
        /// </summary>
        public void Update(TableCell tableCell)
        {
            var nbCell = tableCell as NameBidCell;
            if (nbCell == null)
            {
                return;
            }

            _nameView.Text = nbCell.Name;
            Bid = nbCell.Bid;
            Club = nbCell.Club;
        }
    }

    /// <summary>
    /// View pager whose pages are fixed views added with AddTab; the adapter shares the same list.
    /// </summary>
    public class PageScrollView : ViewPager
    {
        /// <summary>
        /// Shared by reference with PageScrollAdapter, so adding here changes the adapter's Count.
        /// </summary>
        List<View> _children;
        PageScrollAdapter _adapter;

        public int TabsCount
        {
            get
            {
                return _children?.Count ?? 0;
            }
        }

        public PageScrollView(Context context) : base(context)
        {
            Initialize();
        }

        public PageScrollView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        void Initialize()
        {
            _children = new List<View>();
            _adapter = new PageScrollAdapter(_children);
            Adapter = _adapter;
        }

        /// <summary>
        /// The pager must be notified after every change to the list; AddTab does this.
        /// </summary>
        public void AddTab(View view)
        {
            _children.Add(view);
            Adapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// Returns the live list, not a copy. Changes made through it are not sent to the pager
        /// unless the adapter is notified.
        /// </summary>
        public List<View> GetViews()
        {
            return _children;
        }

        /// <summary>
        /// The page view itself is the key object for the pager, so adding and removing a page is
        /// just attaching and detaching that view; the views stay in the list and keep their state.
        /// </summary>
        class PageScrollAdapter : PagerAdapter
        {
            readonly List<View> _children;

            public override int Count
            {
                get
                {
                    return _children.Count;
                }
            }

            public PageScrollAdapter(List<View> children)
            {
                _children = children;
            }

            /// <summary>
            /// Reference equality, because InstantiateItem returns the page view itself.
            /// </summary>
            public override bool IsViewFromObject(View view, Java.Lang.Object obj)
            {
                return view == obj;
            }

            /// <summary>
            /// Attaches the stored view to the container; a view must not already have another
            /// parent when it is added here.
            /// </summary>
            public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
            {
                var view = _children[position];
                container.AddView(view);
                return view;
            }

            public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object view)
            {
                container.RemoveView((View)view);
            }
        }
    }

    /// <summary>
    /// Player cell with name, strength stars and number, card, injury and for-sale marks, and
    /// either a shirt with a number or the number written before the name.
    /// </summary>
    public class PlayerInfoCellView : FrameLayout, ICellView
    {
        TextView _playerName;
        GTStrengthStarsView _playerStars;
        MultiImageView _playerYellowCards;
        ImageView _playerRedCard;
        ImageView _playerInjured;
        ImageView _playerForSell;
        ImageView _shirt;
        TextView _number;
        TextView _strengthText;

        public PlayerInfoCellView(Context context) : base(context)
        {
            Initialize();
        }

        public PlayerInfoCellView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public PlayerInfoCellView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Initialize();
        }

        public PlayerInfoCellView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            Initialize();
        }

        protected PlayerInfoCellView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Initialize();
        }

        void Initialize()
        {
            var view = ChildCount > 0 ? this : LayoutInflater.From(Context).Inflate(Resource.Layout.player_info_cell_view, this, true);
            _playerName = view.FindViewById<TextView>(Resource.Id.player_name);
            _playerStars = view.FindViewById<GTStrengthStarsView>(Resource.Id.player_strength);
            _playerYellowCards = view.FindViewById<MultiImageView>(Resource.Id.yellow_cards);
            _playerRedCard = view.FindViewById<ImageView>(Resource.Id.player_red_card);
            _playerInjured = view.FindViewById<ImageView>(Resource.Id.player_injured);
            _playerForSell = view.FindViewById<ImageView>(Resource.Id.player_for_sell);
            _shirt = view.FindViewById<ImageView>(Resource.Id.player_image);
            _number = view.FindViewById<TextView>(Resource.Id.player_number);
            _strengthText = view.FindViewById<TextView>(Resource.Id.strength_number);

            // Stars in this cell are always drawn in player mode.
            _playerStars.ForPlayer = true;
        }

        /// <summary>
        /// Cells that are not PlayerInfoCell are ignored; every mark is shown or hidden again on
        /// each bind, so recycled views keep no old state.
        /// </summary>
        public void Update(TableCell tableCell)
        {
            var cell = tableCell as PlayerInfoCell;
            if (cell == null)
            {
                return;
            }

            // The number goes before the name only when the shirt is hidden and the number is not
            // negative. Number 7 with no shirt gives "7. " plus the name; a negative number shows
            // no number anywhere.
            string shirtNumber = string.Empty;
            if (cell.IsShirtVisible == false && cell.ShirtNumber >= 0)
            {
                shirtNumber = $"{cell.ShirtNumber}. ";
            }
            _playerName.Text = shirtNumber + cell.Name;
            _playerStars.Strength = cell.Strength;
            _strengthText.Text = string.Format("{0:N1}", cell.Strength);
            _strengthText.Visibility = cell.IsStrengthNumberVisible.ToVisibility();
            _playerRedCard.Visibility = cell.HasRedCard.ToVisibility();
            // Any positive Injured value shows the injury mark; zero or less hides it.
            _playerInjured.Visibility = cell.Injured > 0 ? ViewStates.Visible : ViewStates.Gone;
            _playerForSell.Visibility = cell.IsForSale.ToVisibility();
            _playerName.SetTextColor(cell.NameColor.ToColor(Context));

            // The yellow card image is repeated once per card, so two cards draw two images.
            if (cell.YellowCards > 0)
            {
                _playerYellowCards.Visibility = ViewStates.Visible;
                _playerYellowCards.ImageName = "live_yellowcard";
                _playerYellowCards.Repeats = cell.YellowCards;
            }
            else
            {
                _playerYellowCards.Visibility = ViewStates.Gone;
            }

            // Shirt and number label are shown together, only when the shirt is enabled and the
            // number is not negative; their image and text are still set when hidden.
            _shirt.Visibility = _number.Visibility = (cell.IsShirtVisible == true && cell.ShirtNumber >= 0).ToVisibility();
            _shirt.SetImageResource(cell.ShirtName.GetTrikotId(Context));
            _number.Text = cell.ShirtNumber.ToString();
        }
    }

    /// <summary>
    /// Round avatar made of a country flag and a head image, drawn faded when the avatar is marked
    /// not visible.
    /// </summary>
    public class PlayerRoundAvatar : FrameLayout, ICellView
    {
        string _countryCode;
        ImageView _country;

        /// <summary>
        /// The flag resource name is "flag_" plus the code; null clears the image with resource id
        /// 0.
        /// </summary>
        public string CountryCode
        {
            get
            {
                return _countryCode;
            }
            set
            {
                _countryCode = value;
                if (_countryCode != null)
                {
                    _country?.SetImageResource(("flag_" + _countryCode).GetImageId(Context));
                }
                else
                {
                    _country?.SetImageResource(0);
                }
            }
        }

        string _headName;
        ImageView _head;

        public string HeadName
        {
            get
            {
                return _headName;
            }
            set
            {
                _headName = value;
                if (_headName != null)
                {
                    // The head resource name is "skins_" plus the name in lower case with hyphens
                    // turned into underscores; for example "A-1" looks up "skins_a_1". Null clears
                    // the image.
                    _head?.SetImageResource(("skins_" + value).ToLower().Replace("-", "_").GetImageId(Context));
                }
                else
                {
                    _head?.SetImageResource(0);
                }
            }
        }

        public PlayerRoundAvatar(Context context) : base(context)
        {
            Initialize();
        }

        public PlayerRoundAvatar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public PlayerRoundAvatar(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Initialize();
        }

        public PlayerRoundAvatar(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            Initialize();
        }

        protected PlayerRoundAvatar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Initialize();
        }

        void Initialize()
        {
            var view = ChildCount > 0 ? this : LayoutInflater.From(Context).Inflate(Resource.Layout.player_round_avatar, this, true);
            _country = view.FindViewById<ImageView>(Resource.Id.country);
            _head = view.FindViewById<ImageView>(Resource.Id.head);
        }

        /// <summary>
        /// Cells that are not AvatarCell change nothing; otherwise flag, head and opacity are set,
        /// with 0.5 opacity when AvatarVisible is false.
        /// </summary>
        public void Update(TableCell tableCell)
        {
            if (tableCell is AvatarCell avatar)
            {
                CountryCode = avatar.CountryCode;
                HeadName = avatar.HeadName;
                Alpha = avatar.AvatarVisible ? 1.0f : 0.5f;
            }
        }
    }

    /// <summary>
    /// Live players list that shows home and away names side by side from the players_live_list
    /// template.
    /// </summary>
    public class PlayersLiveListView : GTListView
    {
        public PlayersLiveListView(Context context) : base(context)
        {
            Initialize();
        }

        public PlayersLiveListView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public PlayersLiveListView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        /// <summary>
        /// Each Bind pairs a view in the template with a view property and a source property name;
        /// the last argument converts the value, or is null when none is needed.
        /// </summary>
        void Initialize()
        {
            ItemTemplate = Resource.Layout.players_live_list;

            Bind(Resource.Id.home_name, "Text", "HomePlayerName", null);
            // A true flag picks the main-row text style, false the normal-row style, through
            // GetStyleId.
            Bind(Resource.Id.home_name, "TextStyle", "IsMainHomePlayersRow", (h) => GetStyleId((bool)h));
            Bind(Resource.Id.home_name, "TextColor", "HomeColor", (x) => ((TableCellColor)x).ToColor(Context));

            Bind(Resource.Id.away_name, "Text", "AwayPlayerName", null);
            Bind(Resource.Id.away_name, "TextStyle", "IsMainAwayPlayersRow", (a) => GetStyleId((bool)a));
            Bind(Resource.Id.away_name, "TextColor", "AwayColor", (x) => ((TableCellColor)x).ToColor(Context));
        }

        int GetStyleId(bool isMain)
        {
            return isMain ? Resource.Style.PlayersLive_MainRow : Resource.Style.PlayersLive_NormalRow;
        }
    }

    /// <summary>
    /// Event data holding the index chosen in a selection.
    /// </summary>
    public class SelectedIndexChangedEventArgs : EventArgs
    {
        public int SelectedIndex { get; }

        public SelectedIndexChangedEventArgs(int selectedIndex)
        {
            SelectedIndex = selectedIndex;
        }
    }

    /// <summary>
    /// Strength cell with stars, a number and a strength name. Players show one decimal place and
    /// the name; other uses show a whole number and hide the name.
    /// </summary>
    public class StrengthView : FrameLayout, ICellView
    {
        TextView _strengthText;
        GTStrengthStarsView _stars;
        TextView _range;

        public StrengthView(Context context) : base(context)
        {
            Initialize();
        }

        public StrengthView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public StrengthView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Initialize();
        }

        public StrengthView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
            Initialize();
        }

        protected StrengthView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Initialize();
        }

        void Initialize()
        {
            var view = ChildCount > 0 ? this : LayoutInflater.From(Context).Inflate(Resource.Layout.strength_view, this, true);
            _strengthText = view.FindViewById<TextView>(Resource.Id.strength);
            _stars = view.FindViewById<GTStrengthStarsView>(Resource.Id.stars);
            _range = view.FindViewById<TextView>(Resource.Id.range);
        }

        /// <summary>
        /// Cells that are not StrengthCell are ignored; ForPlayer is set on the stars before
        /// Strength, so the stars draw in the right mode.
        /// </summary>
        public void Update(TableCell tableCell)
        {
            var str = tableCell as StrengthCell;
            if (str == null)
            {
                return;
            }

            _stars.ForPlayer = str.ForPlayer;
            _stars.Strength = str.Strength;
            // N1 keeps one decimal and N0 rounds to a whole number, so 3.6 shows "3.6" for a
            // player and "4" otherwise.
            _strengthText.Text = str.Strength.ToString(str.ForPlayer ? "N1" : "N0");
            _range.Text = str.Strength.GetStrengthName();
            // The strength name is always set but shown only for players.
            _range.Visibility = str.ForPlayer.ToVisibility();
        }
    }

    /// <summary>
    /// Event data for a switch; IsOn is settable, so a handler can change the state it receives.
    /// </summary>
    public class SwitcherEventArgs : EventArgs
    {
        public bool IsOn { get; set; }

        public SwitcherEventArgs(bool isOn)
        {
            IsOn = isOn;
        }
    }
}
