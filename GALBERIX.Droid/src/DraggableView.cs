/*
 * Drives a floating player avatar that the user drags onto lineup slots (DropView). Start shows it
 * at a point, and SetDropContainers records each slot's on-screen rectangle. HandleTouch then
 * moves the avatar with the finger, highlights the nearest overlapping slot and shows the player's
 * strength for that slot's position. On release it animates into the chosen slot or back to the
 * start, hides itself, and runs SelectCommand or UnselectCommand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Android.Animation;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using GALBERIX.Core;
using Java.Lang;
using Math = System.Math;

namespace GALBERIX.Droid
{
	public class DraggableView : FrameLayout
	{
		/// <summary>
		/// A Manhattan distance in pixels. It skips animations shorter than this and limits how
		/// often overlaps are checked while moving.
		/// </summary>
		private const int _smallDistance = 15;

		private PointF _previousLocation;
		private PointF _startLocation;

		private Dictionary<DropView, Rect> _allDrops;

		private TextView _strengthView;
		private PlayerRoundAvatar _roundAvatar;

        private DropView _selectedDrop;
		private LineupPlayerData _player;

		private DecelerateInterpolator _interpolator;

		public LineupPlayerData Player
		{
			get { return _player; }
			set
			{
				_player = value;

				if (_player != null)
				{
					_roundAvatar.HeadName = _player.Head;
					_roundAvatar.CountryCode = _player.Country;
				}
				else
				{
					_roundAvatar.HeadName = null;
					_roundAvatar.CountryCode = null;
				}

				// Any change of player clears the strength text, since it depends on the slot
				// currently hovered.
				SetStrength(string.Empty);
			}
		}

		public ICommand SelectCommand { get; set; }
		public ICommand UnselectCommand { get; set; }

		public DraggableView(Context context) : base(context)
		{
			Initialize();
		}

		public DraggableView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Initialize();
		}

		public DraggableView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
		{
			Initialize();
		}

		public DraggableView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context,
			attrs, defStyleAttr, defStyleRes)
		{
			Initialize();
		}

		protected DraggableView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
			Initialize();
		}

		private void Initialize()
		{
			_interpolator = new DecelerateInterpolator();

			var view = LayoutInflater.From(Context).Inflate(Resource.Layout.DraggableView, this, true);
			_strengthView = view.FindViewById<TextView>(Resource.Id.draggableStrengthView);
			_roundAvatar = view.FindViewById<PlayerRoundAvatar>(Resource.Id.draggableRoundAvatar);
			_allDrops = new Dictionary<DropView, Rect>();
			_previousLocation = new PointF();
			_startLocation = new PointF();
		}

		private void SetStrength(string strength)
		{
			_strengthView.Text = strength;
			_strengthView.Visibility = strength.HideIfNullOrEmpty();
		}

		public bool HandleTouch(MotionEvent e)
		{
			switch (e.ActionMasked)
			{
				case MotionEventActions.Move:
					// Places the view's top-left corner one width left of and one height above the
					// raw touch point.
					this.SetX(e.RawX - Width);
					this.SetY(e.RawY - Height);
					CheckIntersectionWithDrops();
					break;
				case MotionEventActions.Up:
				case MotionEventActions.Cancel:
				case MotionEventActions.Outside:
					// While the tutorial runs, only an empty slot accepts a drop; otherwise the
					// avatar returns to its start.
					if (_selectedDrop != null && (!TutorialManager.Instance.InProgress || _selectedDrop.Player == null))
						MoveToDrop();
					else
						MoveToStart();
					break;
			}

			// Every event is reported as handled.
			return true;
		}

		private void MoveToStart()
		{
			MoveToPoint(_startLocation.X, _startLocation.Y, OnMoveToStartFinished);
		}

		private void OnMoveToStartFinished()
		{
			// The command receives the player before Player is cleared below.
			if (UnselectCommand != null && UnselectCommand.CanExecute(Player))
				UnselectCommand.Execute(Player);

			Player = null;
			Visibility = ViewStates.Invisible;
		}

		private void MoveToDrop()
		{
			MoveToPoint(_selectedDrop.GetX(), _selectedDrop.GetY(), OnMoveToDropFinished);
		}

		private void OnMoveToDropFinished()
		{
			// The slot takes the player before SelectCommand runs with that slot's field, and the
			// selection is then cleared for the next drag.
			_selectedDrop.Player = Player;
			Visibility = ViewStates.Invisible;

			var drop = _selectedDrop;
			if (SelectCommand != null && SelectCommand.CanExecute(drop.MatchSystemField))
				SelectCommand.Execute(drop.MatchSystemField);

			_selectedDrop = null;
		}

		private void MoveToPoint(float x, float y, Action onFinished)
		{
			// For example, from (100,100) to (105,108) the distance is 13, so the callback runs at
			// once with no animation; longer moves animate over 200 ms with deceleration.
			if (GetDistance((int) GetX(), (int) GetY(), (int) x, (int) y) < _smallDistance)
			{
				onFinished?.Invoke();
				return;
			}

			Animate().SetDuration(200).X(x).Y(y).SetInterpolator(_interpolator).WithEndAction(new Runnable(onFinished));
		}

		private void CheckIntersectionWithDrops()
		{
			// Rechecks overlaps only after moving at least 15 pixels since the last check.
			if (GetDistance((int) GetX(), (int) GetY(), (int) _previousLocation.X, (int) _previousLocation.Y) <
				_smallDistance) return;

			_previousLocation.Set(GetX(), GetY());

			Rect thisRect = new Rect();
			GetGlobalVisibleRect(thisRect);

			var intersected = _allDrops.Where(x => Rect.Intersects(thisRect, x.Value));
            // The old slot loses its highlight before a new one is chosen; the new one is
            // highlighted at the end.
            _selectedDrop?.Unhighlight();
            if (!intersected.Any())
			{
				_selectedDrop = null;
				SetStrength(string.Empty);
				return;
			}
			else if (intersected.Count() == 1)
				_selectedDrop = intersected.FirstOrDefault().Key;
			else
				_selectedDrop = intersected.OrderBy(x => GetDistance(thisRect, x.Value)).FirstOrDefault().Key;

			// Needs a non-null player. Strengths above 0 are shown with one decimal place, and
			// anything else is left blank.
			var strength = _player.GetStrengthForPositionId(_selectedDrop.MatchSystemField.PositionId);
			SetStrength(strength > 0 ? strength.ToString("N1") : string.Empty);
            _selectedDrop.Highlight();
        }

        private int GetDistance(Rect rect1, Rect rect2)
		{
			return GetDistance(rect1.CenterX(), rect1.CenterY(), rect2.CenterX(), rect2.CenterY());
		}

		/// <summary>
		/// Manhattan distance: (0,0) to (3,4) gives 7.
		/// </summary>
		private int GetDistance(int x1, int y1, int x2, int y2)
		{
			return Math.Abs(x1 - x2) + Math.Abs(y1 - y2);
		}

		public void SetDropContainers(List<DropView> drops)
		{
			// The rectangles are captured once, so they must be recorded after the slots are laid
			// out; later slot moves are not tracked.
			_allDrops.Clear();
			foreach (var drop in drops)
			{
				Rect rect = new Rect();
				drop.GetGlobalVisibleRect(rect);
				_allDrops.Add(drop, rect);
			}
		}

		public void Start(LineupPlayerData player, float x, float y)
		{
			Player = player;
			this.SetX(x);
			this.SetY(y);
			Visibility = ViewStates.Visible;
			// Resets the return point and selection and clears every slot's highlight left from an
			// earlier drag.
			_startLocation = new PointF(x, y);
			_selectedDrop = null;
			foreach (var drop in _allDrops.Keys)
			{
				drop.Unhighlight();
			}
		}
	}
}
