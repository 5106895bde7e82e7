/*
 * Pairs a TabHeaderView with a PageScrollView so that tab clicks and page swipes stay in step. A
 * header click moves the pager with animation. The pager's PageSelected event then marks the
 * matching header tab active, reports the page to the navigation service and tells the previously
 * shown page, if it is an ITabView, that it is disappearing. AddTab keeps header positions and
 * page positions aligned through _tabsCount.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.ViewPager.Widget;
using GALBERIX.Core;
using System.Collections.Generic;
using System.Linq;

namespace GALBERIX.Droid
{
    public class TabsView : FrameLayout
    {
        #region Instance Variables
        private TabHeaderView _tabHeader;
        private PageScrollView _tabScrollView;
        private INavigationService _navigationService;
        /// <summary>
        /// Number of tabs added so far, which is also the header index the next AddTab uses.
        /// </summary>
        private int _tabsCount = 0;
        /// <summary>
        /// The page shown before the latest selection; it starts at 0, the first page.
        /// </summary>
        private int _previousTabIndex;
        #endregion

        #region Constructor(s)
        public TabsView(Context context) : base(context)  { Initialize(); }
        public TabsView(Context context, IAttributeSet attrs) : base(context, attrs) { Initialize(); }
        public TabsView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { Initialize(); }
        #endregion

        #region Initialize
        private void Initialize()
        {
            var view = LayoutInflater.FromContext(Context).Inflate(Resource.Layout.fragment_tabs_and_page, this, true);

            _tabHeader = FindViewById<TabHeaderView>(Resource.Id.tabHeaderView);
            _tabScrollView = FindViewById<PageScrollView>(Resource.Id.pageScrollView);

            _tabHeader.TabClicked += OnTabClicked;
            _tabScrollView.PageSelected += OnPageSelected;

            _navigationService = ComponentFactory.Resolve<INavigationService>();
        }
        #endregion

        #region Events
        private void OnPageSelected(object sender, ViewPager.PageSelectedEventArgs e)
        {
            OnScrolledToPage(e.Position);
        }

        private void OnTabClicked(int page)
        {
            // ViewPager raises PageSelected only when the item changes, so a click on the current
            // page is reported here directly.
            var isCurrentPage = page == _tabScrollView.CurrentItem;
            _tabScrollView.SetCurrentItem(page, true);
            if (isCurrentPage)
            {
                _navigationService.ReportTabChanged(page);
            }
        }
        #endregion

        #region Configure
        /// <summary>
        /// The page and its header entry share index _tabsCount, and only the first tab added
        /// starts active.
        /// </summary>
        public void AddTab(string text, View view, string tag = null)
        {
            _tabScrollView.AddTab(view);

            if (!string.IsNullOrEmpty(tag))
            {
                _tabHeader.SetTag(_tabsCount, tag);
            }
            _tabHeader.SetTitle(_tabsCount, text);
            _tabHeader.SetActive(_tabsCount, _tabsCount == 0);
            _tabsCount++;
        }

        public void SetTabTitle(int index, string text)
        {
            _tabHeader.SetTitle(index, text);
        }

        public void SetTabNotificationsCount(int index, int count)
        {
            _tabHeader.SetNotificationsCount(index, count);
        }

        /// <summary>
        /// Jumps without animation and runs the selection handling itself.
        /// </summary>
        public void SelectTab(int page)
        {
            _tabScrollView.SetCurrentItem(page, false);
            OnScrolledToPage(page);
        }

        public List<View> GetViews() => _tabScrollView.GetViews();

        public View GetSelectedTab()
        {
            var tabs = GetViews();
            // Returns null when there are no pages or the current item lies beyond the list.
            if (tabs?.Any() == true && GetViews().Count>_tabScrollView.CurrentItem)
            {
                return GetViews()[_tabScrollView.CurrentItem];
            }

            return null;
        }

        /// <summary>
        /// React on scrolled to page.
        /// </summary>
        /// <param name="page">Page.</param>
        private void OnScrolledToPage(int page)
        {
            for (var i = 0; i < _tabsCount; i++)
            {
                _tabHeader.SetActive(i, i == page);
            }
            _navigationService.ReportTabChanged(page);
            OnTabSelected(page);
        }

        private void OnTabSelected(int selectedTabIndex)
        {
            var tabs = GetViews();
            // The count check keeps the previous index from reaching past a shorter page list.
            if (_previousTabIndex != selectedTabIndex && tabs.Count > _previousTabIndex)
            {
                if (tabs[_previousTabIndex] is ITabView selected)
                {
                    selected.OnTabDisappearing();
                }
            }
            // Stores the pager's current item, which after SetCurrentItem matches the selected
            // page.
            _previousTabIndex = _tabScrollView.CurrentItem;
        }
        #endregion
    }
}
