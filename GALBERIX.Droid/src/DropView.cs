/*
 * Shows one lineup slot. When empty it displays the position name; when occupied it shows the
 * player's avatar, the second word of their name and their strength for that position. Its border
 * drawable reflects three states: white when empty, green when occupied, and highlighted while a
 * dragged player hovers. The position comes either from XML attributes or from MatchSystemField.
 */
using System.Windows.Input;
using Android.Content;
using Android.Content.Res;
using Android.Util;
using Android.Views;
using Android.Widget;
using GALBERIX.Core;
using GALBERIX.Droid.Controls;

namespace GALBERIX.Droid
{
	public class DropView : FrameLayout, IDropPlaceView
	{
		private TextView _text;
		private PlayerRoundAvatar _roundAvatar;
		private FrameLayout _border;
		private TextView _strengthView;

		private DropCircleColor _dropCircleColor;

		private MatchSystemFieldData _matchSystemField;
		private string _position;
		private LineupPlayerData _player;

		public int Value { get; set; }

		public View RoundAvatar => _roundAvatar;

		public MatchSystemFieldData MatchSystemField
		{
			get { return _matchSystemField; }
			set
			{
				_matchSystemField = value;
				// Also overwrites Position, which rewrites the label text.
				Position = _matchSystemField.GetPositionName();
			}
		}

		public string Position
		{
			get { return _position; }
			set
			{
				_position = value;
				_text.Text = _position;
			}
		}

		public ICommand LongClickCommand { get; set; }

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
					// Uses the slot's MatchSystemField, so it must be set before a non-null player
					// is assigned. The strength is hidden on bench slots.
					_strengthView.Text = _player.GetStrengthForPositionId(MatchSystemField.PositionId).ToString("N1");
					_strengthView.Visibility = (!IsBench).ToVisibility();

					// For a name "A B C" the label shows "B"; a single-word name is shown whole.
					var nameParts = _player.Name.Split(new[] {' '}, System.StringSplitOptions.RemoveEmptyEntries);
					if (nameParts.Length > 1)
						_text.Text = nameParts[1];
					else
						_text.Text = _player.Name;
				}
				else
				{
					_roundAvatar.HeadName = null;
					_roundAvatar.CountryCode = null;
					_strengthView.Text = string.Empty;
					_strengthView.Visibility = ViewStates.Gone;
					_text.Text = Position;
				}

				// Restores the white or green border after any change of player, removing a
				// leftover highlight.
				Unhighlight();
			}
		}

		public bool IsBench { get; set; }

		public DropView(Context context) : base(context)
		{
			Initialize(null);
		}

		public DropView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Initialize(attrs);
		}

		public DropView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
		{
			Initialize(attrs);
		}

		private void Initialize(IAttributeSet attrs)
		{
			var view = LayoutInflater.From(Context).Inflate(Resource.Layout.DropView, this, true);
			_strengthView = view.FindViewById<TextView>(Resource.Id.strengthView);
			_text = view.FindViewById<TextView>(Resource.Id.textView);
			_roundAvatar = view.FindViewById<PlayerRoundAvatar>(Resource.Id.roundAvatar);
			_border = _roundAvatar.FindViewById<FrameLayout>(Resource.Id.border);
			_border.SetBackgroundResource(Resource.Drawable.player_round_avatar_border_white);

			if (attrs != null)
			{
				// Reads the position and bench flag from the layout XML and releases the styled
				// attributes afterwards.
				var styled = Context.ObtainStyledAttributes(attrs, Resource.Styleable.DropView);
				Position = styled.GetString(Resource.Styleable.DropView_position);
				IsBench = styled.GetBoolean(Resource.Styleable.DropView_isBench, false);
				styled.Recycle();
			}
			
			_roundAvatar.LongClick += OnLongCLicked;
		}

		private void OnLongCLicked(object sender, View.LongClickEventArgs e)
		{
			// A long press on an empty slot does nothing.
			if (Player == null) return;
			if (LongClickCommand != null && LongClickCommand.CanExecute(Player))
				LongClickCommand.Execute(Player);
		}

		public void Reset()
		{
			Player = null;
		}

		public void Highlight()
		{
			// Skips resetting the drawable if the slot is already highlighted.
			if (_dropCircleColor == DropCircleColor.Highlighted) return;
			_dropCircleColor = DropCircleColor.Highlighted;
			_border.SetBackgroundResource(Resource.Drawable.player_round_avatar_border_highlighted);
		}

		public void Unhighlight()
		{
			// Returns early only when the border already matches the occupancy; a highlighted slot
			// is always reset.
			if (_dropCircleColor == DropCircleColor.Empty && Player == null || _dropCircleColor == DropCircleColor.WithPlayer && Player != null)
				return;

			_dropCircleColor = Player == null ? DropCircleColor.Empty : DropCircleColor.WithPlayer;
			_border.SetBackgroundResource(Player == null ? Resource.Drawable.player_round_avatar_border_white : Resource.Drawable.player_round_avatar_border_green);
		}

		/// <summary>
		/// Tracks which border drawable is applied, starting at Empty to match the white border set
		/// in Initialize.
		/// </summary>
		private enum DropCircleColor
		{
			Empty,
			WithPlayer,
			Highlighted
		}
	}
}
