/*
 * A header strip of tab buttons taken from an inflated layout. Each child of the container becomes
 * a TabButton that starts hidden and appears once a title or notification count is set. Clicking
 * an unselected tab clears the selection on every tab, selects the tapped one, raises TabClicked
 * with its position and reports its tag to the tutorial manager. Every setter takes a position in
 * the container's child order, and BadIndex makes out-of-range positions a silent no-op.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using GALBERIX.Core;
using System;
using System.Collections.Generic;

namespace GALBERIX.Droid
{
    public class TabHeaderView : FrameLayout
    {
        #region Instance Variables
        /// <summary>
        /// Raised with the zero-based position of a newly selected tab; clicks on the already
        /// selected tab do not raise it.
        /// </summary>
        public event Action<int> TabClicked;
        private List<TabButton> _tabs;
        #endregion

        #region Constructor(s)
        public TabHeaderView(Context context) : base(context) 	{ Initialize(); }
        public TabHeaderView(Context context, IAttributeSet attrs) : base(context, attrs) { Initialize(); }
        public TabHeaderView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { Initialize(); }
        #endregion

        #region Initialize
        private void Initialize()
        {
            _tabs = new List<TabButton>();

            // Passing true for attachToRoot adds the inflated layout as this view's child.
            var view = LayoutInflater.FromContext(Context).Inflate(Resource.Layout.header_tabs, this, true);
            var layout = view.FindViewById<LinearLayout>(Resource.Id.tabContainer);
            for (int i = 0; i < layout.ChildCount; i++)
            {
                // Every child of the container must be a TabButton; any other child makes button
                // null, and the next lines then throw.
                var button = layout.GetChildAt(i) as TabButton;
                _tabs.Add(button);

                button.Visibility = ViewStates.Gone;
                button.Click += Button_Click;
            }
        }

        private void Button_Click(object sender, EventArgs e)
        {
            if (sender is TabButton tab)
            {
                // Re-clicking the selected tab does nothing, so listeners only hear about real
                // changes.
                if (tab.Selected)
                {
                    return;
                }

                var page = _tabs.IndexOf(tab);

                foreach (var button in _tabs)
                {
                    button.Selected = false;
                }
                tab.Selected = true;

                // Raised after the selection flags are updated, so handlers already see the new
                // tab as selected.
                TabClicked?.Invoke(page);

                // Only tabs given a tag through SetTag notify the tutorial.
                var tag = tab.Tag?.ToString();
                if (!string.IsNullOrEmpty(tag))
                {
                    TutorialManager.Instance.ControlActivated(tag);
                }
            }
        }
        #endregion

        #region Indexing
        private bool BadIndex(int index)
        {
            return index < 0 || index >= _tabs.Count;
        }
        #endregion

        #region General
        public void SetActive(int index, bool value)
        {
            if (BadIndex(index))
            {
                return;
            }
            _tabs[index].Selected = value;
        }

        /// <summary>
        /// Setting a title also shows the tab, which is how TabsView.AddTab reveals each tab it
        /// adds.
        /// </summary>
        public void SetTitle(int index, string text)
        {
            if (BadIndex(index))
            {
                return;
            }
            _tabs[index].Title = text;
            ShowTab(index);
        }

        public void SetNotificationsCount(int index, int count)
        {
            if (BadIndex(index))
            {
                return;
            }
            _tabs[index].NotificationsCount = count;
            ShowTab(index);
        }

        public void SetTag(int index, string tag)
        {
            if (BadIndex(index))
            {
                return;
            }
            _tabs[index].Tag = tag;
        }
        #endregion

        #region Show/Hide
        public void ShowTab(int index)
        {
            if (BadIndex(index))
            {
                return;
            }
            _tabs[index].Visibility = ViewStates.Visible;
        }

        public void HideTab(int index)
        {
            if (BadIndex(index))
            {
                return;
            }
            _tabs[index].Visibility = ViewStates.Gone;
        }
        #endregion
    }
}
