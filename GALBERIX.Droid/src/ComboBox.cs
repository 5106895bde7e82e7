/*
 * A drop-down picker: a GTButton shows the current choice, and tapping it slides a GTTableView of
 * the items in or out with a 300 ms animation. Items become table rows whose command calls
 * OnItemClicked, which closes the menu, selects the item and runs the item's own command.
 * SelectedItem, SelectedIndex and SelectedValue all funnel through OnItemSelected, which updates
 * the button title, raises ItemSelected and syncs the index, and the unchanged-index check ends
 * the mutual calls. FocusChanged reports whether the menu is about to open.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using GALBERIX.Core;
using System.Collections.Generic;
using System;
using System.Linq;

namespace GALBERIX.Droid
{
    public delegate void ReturnedEventHandler(object sender, EventArgs args);

    public class ComboBox : Android.Widget.FrameLayout
    {
        private GTButton _button;
        private GTTableView _table;
        private bool _isOpened;
        private string _text;
        private ComboBoxItem _selectedItem;
        /// <summary>
        /// -1 means nothing is selected.
        /// </summary>
        private int _selectedIndex = -1;
        private object _selectedValue;
        private List<ComboBoxItem> _items;

        public event EventHandler<ComboBoxItemSelectedEventArgs> ItemSelected;
        public event EventHandler<SelectedIndexChangedEventArgs> SelectedIndexChanged;
        public event EventHandler<bool> FocusChanged;

        public string Text
        {
            get => _text;
            set
            {
                _text = value;
                // This is the placeholder title; OnItemSelected falls back to it when no item is
                // selected.
                _button.Title = SelectedItem?.Text ?? _text;
            }
        }

        public ComboBoxItem SelectedItem
        {
            get => _selectedItem;
            set
            {
                _selectedItem = value;
                _selectedValue = value?.Value;
                OnItemSelected();
            }
        }

        public object SelectedValue
        {
            get => _selectedValue;
            set
            {
                _selectedValue = value;
                // Picks the first item whose Value matches, or null when none matches or Items is
                // null, and that null clears the selection through SelectedItem.
                SelectedItem = Items?.FirstOrDefault(x => object.Equals(x.Value, _selectedValue));
            }
        }

        public List<ComboBoxItem> Items
        {
            get => _items;
            set
            {
                _items = value;
                // Replacing the list rebuilds the rows but leaves SelectedItem and SelectedIndex
                // as they were.
                UpdateItems();
            }
        }

        public int SelectedIndex
        {
            get => _selectedIndex;
            set
            {
                if (_selectedIndex == value)
                    return;

                // With no items the index is not stored at all, so setting it before Items leaves
                // it at its previous value.
                if (Items == null || Items.Count == 0)
                    return;

                _selectedIndex = value;

                // An out-of-range index clears SelectedItem; for example 5 on a 3-item list
                // selects null, and the nested OnItemSelected call then resets the index to -1.
                if (_selectedIndex >= 0 && _selectedIndex < Items.Count)
                {
                    // For example setting 2 stores 2 and selects Items[2]; OnItemSelected then
                    // sets SelectedIndex to IndexOf, which is 2 again, so the nested call returns
                    // at once.
                    if (SelectedItem != Items[_selectedIndex])
                        SelectedItem = Items[_selectedIndex];
                }
                else if (SelectedItem != null || _selectedIndex != -1)
                {
                    SelectedItem = null;
                }

                // Reads _selectedIndex after the nested calls, so it reports the final index.
                SelectedIndexChanged?.Invoke(this, new SelectedIndexChangedEventArgs(_selectedIndex));
            }
        }

        public override bool Enabled
        {
            get => base.Enabled;
            set
            {
                base.Enabled = value;
                _button.Enabled = value;
                if (!value)
                {
                    // Disabling also closes an open menu.
                    CloseMenu();
                }
            }
        }

        public ComboBox(Context context) : base(context)
        {
            Initialize();
        }

        public ComboBox(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public ComboBox(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        private void Initialize()
        {
            var view = LayoutInflater.From(Context).Inflate(Resource.Layout.ComboBox, this, true);
            _button = view.FindViewById<GTButton>(Resource.Id.combobox_button);
            _button.Click += OnButtonClick;
            _table = view.FindViewById<GTTableView>(Resource.Id.combobox_table);
            // Invisible rather than Gone keeps the table in layout, so its Height is known for the
            // first slide-in animation.
            _table.Visibility = ViewStates.Invisible;

            _table.HeaderRow = new HeaderRow(new HeaderCell());
            _table.RowHeight = Resource.Dimension.ComboboxRowHeight.ToSize(Context);
            _table.SetHeaderHeight(Resource.Dimension.ComboboxHeaderHeight.ToSize(Context));
            _table.SetHeaderColor(Resource.Color.black);
        }

        private void OnButtonClick(object sender, EventArgs e)
        {
            // Reports true when this click is opening the menu and false when it is closing it,
            // before the toggle runs.
            FocusChanged?.Invoke(this, !_isOpened);
            ToggleMenu();
        }

        public string TutorialControlId
        {
            get => _button.Tag?.ToString();
            set => _button.Tag = value;
        }

        public void OpenMenu()
        {
            if (_isOpened)
                return;

            ToggleMenu();
        }
        public void CloseMenu()
        {
            if (!_isOpened)
                return;

            ToggleMenu();
        }

        private void ToggleMenu()
        {
            // Closing slides the table up by its own height; opening first places it there and
            // then slides it down to 0.
            var translationY = -_table.Height;
            ViewStates visibility = ViewStates.Gone;
            if (!_isOpened)
            {
                _table.TranslationY = -_table.Height;
                _table.Visibility = ViewStates.Visible;

                translationY = 0;
                visibility = ViewStates.Visible;
            }

            _table.Animate()
                .SetDuration(300)
                .TranslationY(translationY)
                .SetInterpolator(new DecelerateInterpolator())
                .WithEndAction(new Java.Lang.Runnable(() =>
                {
                    // When closing, the table becomes Gone only after the animation ends; when
                    // opening it was already made Visible before the animation.
                    _table.Visibility = visibility;
                }));

            // The flag flips at once, not at animation end, so OpenMenu and CloseMenu calls during
            // an animation see the new state.
            _isOpened = !_isOpened;
        }

        private void UpdateItems()
        {
            var rows = new List<ITableRow>();

            if (Items != null)
            {
                foreach (var item in Items)
                {
                    rows.Add(new TableRow(new TextCell(item.Text))
                    {
                        TutorialControlId = item.TutorialControlId,
                        Command = new Command<ComboBoxItem>(OnItemClicked),
                        CommandParameter = item,
                    });
                }
            }

            _table.Rows = rows;
        }

        private void OnItemClicked(ComboBoxItem item)
        {
            CloseMenu();
            SelectedItem = item;
            // The item's own command runs after the selection, so it sees the new SelectedItem.
            if (item.Command != null && item.Command.CanExecute(item.CommandParameter))
            {
                item.Command.Execute(item.CommandParameter);
            }
        }

        private void OnItemSelected()
        {
            _button.Title = SelectedItem?.Text ?? Text;

            ItemSelected?.Invoke(this, new ComboBoxItemSelectedEventArgs(SelectedItem));
            // A non-null SelectedItem needs Items to be set, since IndexOf is called on it; an
            // item not in Items gives -1.
            SelectedIndex = SelectedItem == null ? -1 : Items.IndexOf(SelectedItem);
        }
    }
}
