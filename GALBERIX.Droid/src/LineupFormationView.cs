/*
 * Lineup editor built from a field of up to 17 drop positions, a player table, system and tactic
 * combo boxes, and a draggable overlay for placing players. When SelectedPlayer changes, the
 * overlay starts at the last recorded touch point. While the overlay is visible it receives every
 * touch. Changing the selected system moves the drops through constraint biases and refills them
 * from FormationPlayers. The tutorial scroll and highlight steps read the same state.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Views;
using GALBERIX.Core;
using View = Android.Views.View;

namespace GALBERIX.Droid
{
    public class LineupFormationView : BaseView<LineupFormationViewModel>
    {
        /// <summary>
        /// Drops are stored in order of their position number. DropInfo indexes point into this
        /// list, and a position id absent from the layout is skipped, which moves the later
        /// positions down one index.
        /// </summary>
        private readonly List<DropView> _allDrops;
        private readonly DraggableView _dragView;
        private readonly GTTableView _table;
        private readonly AndroidX.ConstraintLayout.Widget.ConstraintLayout _field;
        private readonly ComboBox _systemComboBox;
        private readonly ComboBox _tacticComboBox;
        /// <summary>
        /// The last empty drop found by UpdateFormation; the tutorial highlights its avatar when a
        /// drag starts.
        /// </summary>
        private DropView _tutorialEmptyDrop;
        /// <summary>
        /// Raw screen coordinates of the most recent intercepted touch, which ShowDrag uses to
        /// place the overlay.
        /// </summary>
        private PointF _touchPoint;

        public LineupFormationView(Context context) : base(context)
        {
            SetContent(Resource.Layout.LineupFormationView);

            _allDrops = new List<DropView>();

            // Ids are looked up by name at run time, LineupFormationPosition_1 through
            // LineupFormationPosition_17.
            for (var i = 1; i <= 17; i++)
            {
                var dropView = FindViewById<DropView>(Context.Resources.GetIdentifier($"LineupFormationPosition_{i}", "id", Context.PackageName));
                if (dropView != null)
                {
                    dropView.LongClickCommand = ViewModel.SelectPlayerCommand;
                    _allDrops.Add(dropView);
                }
            }

            Bind(Resource.Id.GFDLockImage, nameof(View.Visibility), nameof(ViewModel.IsLocked), x => x.ToVisibility(true));

            // Formats strength with one decimal, so 73.456 becomes 73.5, using the current
            // culture's decimal separator.
            Bind(Resource.Id.LineupFormationTotalStrength, nameof(Android.Widget.TextView.Text), nameof(ViewModel.TotalStrength), x => $"{x:N1}");

            _table = FindViewById<GTTableView>(Resource.Id.LineupFormationTableView);
            _table.RowHeight = 60;
            _table.HeaderRow = ViewModel.PlayersTableHeader;
            Bind(_table, nameof(GTTableView.Rows), nameof(ViewModel.PlayerTableRows));

            _dragView = FindViewById<DraggableView>(Resource.Id.DraggableView);
            _dragView.SelectCommand = ViewModel.PlaceToLineupCommand;
            _dragView.UnselectCommand = ViewModel.UnselectPlayerCommand;

            _field = FindViewById<AndroidX.ConstraintLayout.Widget.ConstraintLayout>(Resource.Id.LineupField);

            _systemComboBox = FindViewById<ComboBox>(Resource.Id.SystemComboBox);
            _systemComboBox.FocusChanged += OnComboBoxFocusChanged;
            // Both combo boxes are disabled while the lineup is locked; the cast requires IsLocked
            // to be a bool.
            Bind(_systemComboBox, nameof(_systemComboBox.Enabled), nameof(ViewModel.IsLocked), x => !(bool)x);
            Bind(_systemComboBox, nameof(_systemComboBox.Items), nameof(ViewModel.Systems));
            Bind(_systemComboBox, nameof(_systemComboBox.SelectedValue), nameof(ViewModel.VisibleSystem));

            _tacticComboBox = FindViewById<ComboBox>(Resource.Id.TacticComboBox);
            _tacticComboBox.FocusChanged += OnComboBoxFocusChanged;
            Bind(_tacticComboBox, nameof(_tacticComboBox.Enabled), nameof(ViewModel.IsLocked), x => !(bool)x);
            Bind(_tacticComboBox, nameof(_tacticComboBox.Items), nameof(ViewModel.Tactics));
            Bind(_tacticComboBox, nameof(_tacticComboBox.SelectedValue), nameof(ViewModel.SelectedTactic));
        }

        /// <summary>
        /// Records the position of every touch passing through before the children see it. While
        /// the overlay is visible, the touch is taken from the children and sent to the overlay.
        /// </summary>
        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            _touchPoint = new PointF(ev.RawX, ev.RawY);
            if (_dragView.Visibility == ViewStates.Visible)
            {
                _dragView.HandleTouch(ev);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Touches that reach this view directly also go to the overlay while it is visible;
        /// otherwise normal handling applies.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent e)
        {
            if (_dragView.Visibility == ViewStates.Visible)
            {
                _dragView.HandleTouch(e);
                return true;
            }

            return base.OnTouchEvent(e);
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            switch (propertyName)
            {
                case nameof(ViewModel.SelectedPlayer):
                    ShowDrag();
                    break;
                case nameof(ViewModel.SelectedVisibleSystem):
                    UpdateDrops();
                    break;
                case nameof(ViewModel.FormationPlayers):
                    UpdateFormation();
                    break;
                case nameof(ViewModel.TutorialPlayer):
                    if (TutorialManager.Instance.ShouldChangeLineup())
                    {
                        var index = ViewModel.PlayerTableRows.FindIndex(x => x is PlayerRow w && w.Player == ViewModel.TutorialPlayer);
                        // If the tutorial player is not among the rows, FindIndex returns -1 and
                        // the scroll goes to position 0.
                        _table.ScrollToPosition(index + 1);//It is necessary for both header and row to be visible
                    }
                    break;
            }
        }

        /// <summary>
        /// A null selection hides the overlay. Otherwise the overlay starts up and to the left of
        /// the touch, offset by its own size. For example, a touch at (500, 800) with a 100 by 120
        /// overlay starts at (400, 680).
        /// </summary>
        private void ShowDrag()
        {
            if (ViewModel.SelectedPlayer == null)
            {
                _dragView.Visibility = ViewStates.Invisible;
                return;
            }

            _dragView.SetDropContainers(_allDrops);
            _dragView.Start(ViewModel.SelectedPlayer, _touchPoint.X - _dragView.Width, _touchPoint.Y - _dragView.Height);

            // During the tutorial, the next highlighted area is the empty drop recorded by
            // UpdateFormation.
            if (TutorialManager.Instance.InProgress && _tutorialEmptyDrop != null)
            {
                ComponentFactory.Resolve<ITutorialController>().ShowNextArea(_tutorialEmptyDrop.RoundAvatar);
            }
        }

        private void UpdateDrops()
        {
            // With no system or no fields, it returns before resetting anything, so the previous
            // drops and positions stay.
            if (ViewModel.SelectedVisibleSystem?.Fields == null || ViewModel.SelectedVisibleSystem.Fields.Count == 0)
                return;

            foreach (var drop in _allDrops)
            {
                // Every drop is reset first, so drops the new system does not use are left
                // cleared.
                drop.Reset();
            }

            var constraints = new AndroidX.ConstraintLayout.Widget.ConstraintSet();
            // Clone copies the field's current constraints, so only the biases set below change;
            // ApplyTo then writes them all back in one step.
            constraints.Clone(_field);
            foreach (var matchSystemField in ViewModel.SelectedVisibleSystem.Fields)
            {
                var (index, offset) = matchSystemField.DropInfo;
                if (IsDropOnScreen(index))
                {
                    var matchSystemDrop = _allDrops[index];
                    matchSystemDrop.MatchSystemField = matchSystemField;
                    // A zero offset keeps the bias already set in the layout for that drop.
                    if (offset != GALBERIX.Core.Point.Zero)
                    {
                        var id = matchSystemDrop.Id;
                        constraints.SetHorizontalBias(id, offset.X);
                        constraints.SetVerticalBias(id, offset.Y);
                    }
                }
            }
            constraints.ApplyTo(_field);

            UpdateFormation();
        }

        /// <summary>
        /// Indexes outside the drop list are ignored, both here and in UpdateFormation.
        /// </summary>
        private bool IsDropOnScreen(int index)
        {
            return index >= 0 && index < _allDrops.Count;
        }

        /// <summary>
        /// Each field's drop gets the player mapped to that field, or null. Every empty field
        /// overwrites _tutorialEmptyDrop, so the last empty field in Fields order is the one kept.
        /// </summary>
        private void UpdateFormation()
        {
            foreach (var matchSystemField in ViewModel.SelectedVisibleSystem.Fields)
            {
                var (index, _) = matchSystemField.DropInfo;
                if (IsDropOnScreen(index))
                {
                    _allDrops[index].Player = ViewModel.FormationPlayers.TryGetValue(matchSystemField, out var player) ? player : null;
                    if (player == null)
                    {
                        _tutorialEmptyDrop = _allDrops[index];
                    }
                }
            }
        }

        /// <summary>
        /// Focusing one combo box closes the other's menu; losing focus does nothing.
        /// </summary>
        private void OnComboBoxFocusChanged(object sender, bool isFocused)
        {
            if ((sender == _systemComboBox) && isFocused)
                _tacticComboBox.CloseMenu();
            else if ((sender == _tacticComboBox) && isFocused)
                _systemComboBox.CloseMenu();
        }

        public override void OnDisappearing()
        {
            base.OnDisappearing();
            ResetUI();
        }

        /// <summary>
        /// Closes both combo box menus so neither stays open when the view disappears.
        /// </summary>
        private void ResetUI()
        {
            _systemComboBox.CloseMenu();
            _tacticComboBox.CloseMenu();
        }
    }
}
