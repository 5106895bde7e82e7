/*
 * Small tutorial popup that shows a message and up to three reward rows for money, stars and
 * medipacks. Each row is visible only when its amount is above 0, and the done button closes the
 * popup with PopupResult.Done. The bindings are registered in Initialize, not in a Bind override.
 */
using System;
using Android.Content;
using Android.Util;

using GALBERIX.Core;

namespace GALBERIX.Droid
{
	[ViewForAttribute(typeof(TutorialPopupViewModel))]
	public class TutorialPopup : BasePopup<TutorialPopupViewModel>
	{
		protected override bool IsSkipVisible { get { return false; } }

		public TutorialPopup(Context context) : base(context)
		{		
			Initialize ();
		}

		public TutorialPopup(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Initialize ();
		}

		public TutorialPopup(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{			
			Initialize ();
		}


		void Initialize()
		{
			SetSmallPopupContent (Resource.Layout.TutorialPopup);

			GTButton doneButton = PopupContent.FindViewById<GTButton> (Resource.Id.ButtonDone);
			doneButton.Click += OnDoneButtonClicked;
			Bind (doneButton, "Title", "ConfirmButtonTitle");

			Bind (Resource.Id.TextMessage, "Text", "Message");
			// The amount must be a boxed int for the cast.
			Bind (Resource.Id.ViewRewardMoney, "Visibility", "BonusMoney", x => ((int)x > 0).ToVisibility());
			// Example: BonusMoney 1500 shows as "1,500 €" under an English culture; the group
			// separator follows the current culture.
			Bind (Resource.Id.TextRewardMoney, "Text", "BonusMoney", x => string.Format ("{0:N0} {1}", x, "€"));

			Bind (Resource.Id.ViewRewardStars, "Visibility", "BonusStars", x => ((int)x > 0).ToVisibility());
			Bind (Resource.Id.TextRewardStars, "Text", "BonusStars", x => string.Format ("{0:N0}", x));

			Bind (Resource.Id.ViewRewardMedipacks, "Visibility", "BonusMedipacks", x => ((int)x > 0).ToVisibility());
			Bind (Resource.Id.TextRewardMedipacks, "Text", "BonusMedipacks", x => string.Format ("{0:N0}", x));
		}

		private void OnDoneButtonClicked(object sender, EventArgs eventArgs)
		{			
			ClosePopup (PopupResult.Done);
		}
	}
}
