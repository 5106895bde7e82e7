/*
 * Match popup for a ladder game. It binds team names, shirts, crests, star ratings, score, time,
 * match speed and the start and restore buttons to LadderPopupViewModel, then reacts to three
 * view-model notifications. When the game starts, the layout animates into the constraints of the
 * LadderRunning layout. Each new CurrentEvent becomes a message view that fades in and pushes
 * older messages down. When the game ends, a result panel with strengths, possession and outcome
 * is placed over the layout. AddMessage uses the time label and speed button fields that Bind
 * assigns, so Bind must run before any event arrives.
 */
using System;
using Android.Content;
using Android.Util;
using Xamarin.Essentials;
using Android.Views;
using Microcharts;
using Microcharts.Droid;
using Android.Graphics;
using GALBERIX.Core;
using Android.Text;

using AndroidX.ConstraintLayout.Widget;
using AndroidX.Transitions;
using System.Resources;
using Android.Widget;

namespace GALBERIX.Droid
{
	[ViewForAttribute(typeof(LadderPopupViewModel))]
	public class LadderPopup : BasePopup<LadderPopupViewModel>
	{		
		/// <summary>
		/// Margin between a message and the layout's outer edge; ConstraintSet treats it as pixels.
		/// </summary>
		private const int _messageSpacing = 16;

		private GradientProgressBar _progress;
		private ConstraintLayout _layout;
		/// <summary>
		/// Newest message; the next one is placed above it, and this one is hung below the new one.
		/// </summary>
		private LadderMessageView _lastMessage;
		private TextView _ladderTime;
		private TextView _ladderMatchSpeedButton;

		/// <summary>
		/// Gives the progress bar a property name that Bind can target on this view, so the view
		/// model's LadderStamina sets the bar.
		/// </summary>
		public decimal LadderStamina
		{
			get { return _progress.Progress; }
			set { _progress.Progress = value; }
		}

		public LadderPopup(Context context) : base(context)
		{		
			Initialize ();
		}

		public LadderPopup(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Initialize ();
		}

		public LadderPopup(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{			
			Initialize ();
		}

		void Initialize()
		{
			SetPopupContent (Resource.Layout.LadderPopup);

			_progress = FindViewById<GradientProgressBar> (Resource.Id.ProgressBar);
			_progress.Text = "TeamFitness".Translate ();
			_progress.Sign = "⚡";

			_layout = PopupContent.FindViewById<ConstraintLayout> (Resource.Id.layoutCurrent);
		}

		protected override void Bind()
		{				
			Bind (Resource.Id.TextTeamPlayerHome, "Text", "LadderNameHome");
			Bind (Resource.Id.TextTeamPlayerAway, "Text", "LadderNameAway");
			Bind (Resource.Id.ImageShirtPlayerHome, "ImageName", "LadderShirtHome");
			Bind (Resource.Id.ImageShirtPlayerAway, "ImageName", "LadderShirtAway");
			Bind (Resource.Id.ImageWappenPlayerHome, "ImageName", "LadderWappenHome");
			Bind (Resource.Id.ImageWappenPlayerAway, "ImageName", "LadderWappenAway");
			var homeStars = PopupContent.FindViewById<GTStrengthStarsView> (Resource.Id.ViewStarsPlayerHome);
			homeStars.ForPlayer = false;
			Bind (homeStars, "Strength", "LadderStarsHome");

			var awayStars = PopupContent.FindViewById<GTStrengthStarsView> (Resource.Id.ViewStarsPlayerAway);
			awayStars.ForPlayer = false;
			Bind (awayStars, "Strength", "LadderStarsAway");
			Bind (Resource.Id.TextTacticHome, "Text", "LadderTacticHome");
			Bind (Resource.Id.TextTacticAway, "Text", "LadderTacticAway");

			Bind (Resource.Id.TextTeamPositionWin, "Text", "LadderWinPts");
			Bind (Resource.Id.TextTeamPositionLose, "Text", "LadderLosePts");

			//Restore
			var restoreButton = PopupContent.FindViewById<GTButton> (Resource.Id.ButtonLadderRestore);
			Bind (restoreButton, "Value", "Price");
			Bind (restoreButton, "Enabled", "IsRestoreButtonEnabled");
			Bind (restoreButton, ViewModel.RestoreStaminaCommand);
			Bind (this, "LadderStamina", "LadderStamina");

			//Score
			Bind (Resource.Id.HomeTeamScore, "Text", "HomeScore");
			Bind (Resource.Id.AwayTeamScore, "Text", "AwayScore");

			//Time
			_ladderTime = PopupContent.FindViewById<TextView> (Resource.Id.TextTeamLadderTime);
			// Appends a minute mark; for example, MatchTime 45 shows as 45'.
			Bind (_ladderTime, "Text", "MatchTime", x => x.ToString() + "'");

			//Match Speed
			_ladderMatchSpeedButton = PopupContent.FindViewById<TextView> (Resource.Id.TextTeamLadderMode);
			// The converter also restyles the button for the current speed.
			Bind (_ladderMatchSpeedButton, "Text", "MatchSpeedMode", x => GetMatchSpeedString((LadderMatchSpeed)x));
			Bind (_ladderMatchSpeedButton, ViewModel.UpMatchSpeedCommand);

			var matchButton = PopupContent.FindViewById<GTButton> (Resource.Id.ButtonMatchStart);
			// The translated LadderStartGame text is a format string whose {0} receives MatchCost.
			Bind (matchButton, "Title", "MatchCost", x => string.Format ("LadderStartGame".Translate(), x));
			Bind (matchButton, "Enabled", "IsRunButtonEnabled");
			Bind (matchButton, ViewModel.RunMatchCommand);
		}

		protected override void OnPropertyChanged(string propertyName)
		{
			base.OnPropertyChanged (propertyName);

			// Each case acts only on the positive state. A flag turning false, or CurrentEvent
			// becoming null, does nothing.
			switch (propertyName) 
			{				
				case "IsGameStarted":
					if (ViewModel.IsGameStarted)
					{						
						StartAnimation ();
					}
					break;
				case "IsGameEnded":
					if (ViewModel.IsGameEnded)
					{						
						ShowMatchResult ();
					}
					break;
				case "CurrentEvent":
					if (ViewModel.CurrentEvent != null) {						
						AddMessage(ViewModel.CurrentEvent);						
					}					
					break;
			}
		}

		/// <summary>
		/// BeginDelayedTransition must run before ApplyTo so the transition records the current
		/// positions and animates to the LadderRunning constraints instead of jumping.
		/// </summary>
		private void StartAnimation()
		{			
			var constraints = new ConstraintSet ();
			constraints.Clone (Context, Resource.Layout.LadderRunning);

			TransitionManager.BeginDelayedTransition(_layout);
			constraints.ApplyTo(_layout);
		}

		/// <summary>
		/// Anchors each new message to the time label's top edge, so the newest message sits at the
		/// top. Example: with A shown, adding B puts B on top and hangs A under B; adding C hangs B
		/// under C, and A follows B.
		/// </summary>
		private void AddMessage(LadderEvent ladderEvent)
		{
			// A width of 0 lets the left and right constraints below decide the width. Alpha 0
			// starts the message invisible for the fade-in.
			var message = new LadderMessageView(Context)
			{
				Id = View.GenerateViewId(),
				Text = ladderEvent.Message,
				Time = ladderEvent.Minute,
				IsHome = ladderEvent.IsHome,
				LayoutParameters = new ViewGroup.LayoutParams(0, ViewGroup.LayoutParams.WrapContent),
				Alpha = 0
			};

			_layout.AddView (message);

			var constraints = new ConstraintSet ();
			constraints.Clone (_layout);
			constraints.Connect (message.Id, (int)ConstraintAlignment.Top, _ladderTime.Id, (int)ConstraintAlignment.Top);

			// Home messages span from the layout's left edge to the speed button; away messages
			// mirror this on the right side.
			if (ladderEvent.IsHome) {
				constraints.Connect (message.Id, (int)ConstraintAlignment.Left, _layout.Id, (int)ConstraintAlignment.Left, _messageSpacing);
				constraints.Connect (message.Id, (int)ConstraintAlignment.Right, _ladderMatchSpeedButton.Id, (int)ConstraintAlignment.Left);
			} else {
				constraints.Connect (message.Id, (int)ConstraintAlignment.Right, _layout.Id, (int)ConstraintAlignment.Right, _messageSpacing);
				constraints.Connect (message.Id, (int)ConstraintAlignment.Left, _ladderMatchSpeedButton.Id, (int)ConstraintAlignment.Right);
			}				

			message.Animate ().Alpha (1).SetDuration (350);

			if (_lastMessage != null)
			{
				// Moves the previous message below the new one. Older messages stay chained to
				// their successors, so the whole column shifts down.
				constraints.Clear (_lastMessage.Id, (int)ConstraintAlignment.Top);
				constraints.Connect (_lastMessage.Id, (int)ConstraintAlignment.Top, message.Id, (int)ConstraintAlignment.Bottom);
			}

			TransitionManager.BeginDelayedTransition(_layout);
			constraints.ApplyTo(_layout);

			_lastMessage = message;


		}

		/// <summary>
		/// Returns the label for a speed. As a side effect it sets the button's text color and a
		/// 5-pixel background stroke in the matching color, and the background must be a
		/// GradientDrawable for the cast to work. A value other than x1, x2 or x3 returns null and
		/// leaves the styling unchanged.
		/// </summary>
		private string GetMatchSpeedString(LadderMatchSpeed speed)
		{			
			string text = null;

			switch (speed)
			{
				case LadderMatchSpeed.x1:					
					text = "x1";
					_ladderMatchSpeedButton.SetTextColor (Resource.Color.colorMatchSpeedNormal.ToColor (Context));
					((Android.Graphics.Drawables.GradientDrawable)_ladderMatchSpeedButton.Background).SetStroke (5, Resource.Color.colorMatchSpeedNormal.ToColor(Context));
					break;
				case LadderMatchSpeed.x2:					
					text = "x2";
					_ladderMatchSpeedButton.SetTextColor (Resource.Color.colorMatchSpeedFast.ToColor (Context));
					((Android.Graphics.Drawables.GradientDrawable)_ladderMatchSpeedButton.Background).SetStroke (5, Resource.Color.colorMatchSpeedFast.ToColor(Context));
					break;
				case LadderMatchSpeed.x3:					
					text = "x3";
					_ladderMatchSpeedButton.SetTextColor (Resource.Color.colorMatchSpeedUltra.ToColor (Context));
					((Android.Graphics.Drawables.GradientDrawable)_ladderMatchSpeedButton.Background).SetStroke (5, Resource.Color.colorMatchSpeedUltra.ToColor(Context));
					break;
			}

			return text;
		}


		private void ShowMatchResult()
		{
			// Clamping the sum to at least 1 avoids dividing by zero. Example: strengths 2 and 1
			// give total 3 and possessions 66 and 33 after truncation; strengths 0 and 0 give
			// total 1 and 0 for both.
			decimal total = Math.Max (ViewModel.ResultHomeStrength + ViewModel.ResultAwayStrength, 1);
			var message = new LadderMatchResult(Context)
			{
				Id = View.GenerateViewId(),
				HomeStrength = (int)ViewModel.ResultHomeStrength,
				AwayStrength = (int)ViewModel.ResultAwayStrength,
				HomePossession = (int)(ViewModel.ResultHomeStrength / total * 100),
				AwayPossession = (int)(ViewModel.ResultAwayStrength / total * 100)
			};

			// The outcome comes from the current event's score, so CurrentEvent must be set when
			// the game ends. On a draw, IsVictory is left unset.
			if (ViewModel.CurrentEvent.HomeScore > ViewModel.CurrentEvent.AwayScore) 
			{
				message.Result = "Victory".Translate ();
				message.IsVictory = true;
			}

			if (ViewModel.CurrentEvent.HomeScore < ViewModel.CurrentEvent.AwayScore) 
			{
				message.Result = "Defeat".Translate ();
				message.IsVictory = false;
			}

			if (ViewModel.CurrentEvent.HomeScore == ViewModel.CurrentEvent.AwayScore) 
			{
				message.Result = "Draw".Translate ();
			}

			_layout.AddView (message);

			var constraints = new ConstraintSet ();			
			constraints.Clone (_layout);

			// Pinned to all four edges of the layout and applied without a transition, so the
			// result appears at once on top of the messages.
			constraints.Connect (message.Id, (int)ConstraintAlignment.Top, _layout.Id, (int)ConstraintAlignment.Top);
			constraints.Connect (message.Id, (int)ConstraintAlignment.Bottom, _layout.Id, (int)ConstraintAlignment.Bottom);
			constraints.Connect (message.Id, (int)ConstraintAlignment.Right, _layout.Id, (int)ConstraintAlignment.Right);
			constraints.Connect (message.Id, (int)ConstraintAlignment.Left, _layout.Id, (int)ConstraintAlignment.Left);


			constraints.ApplyTo(_layout);
		}

		public void Close()
		{
			ClosePopup (PopupResult.None);
		}
			
	}
}
