/*
 * Popup for renewing grass. The progress bar shows a percent sign and follows the view model's
 * Quality through this view's Quality property, and the renew button shows the price and runs
 * RenewCommand.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Util;

using GALBERIX.Core;

namespace GALBERIX.Droid
{
	[ViewForAttribute(typeof(RenewGrassPopupViewModel))]
	public class RenewGrassPopup : BasePopup<RenewGrassPopupViewModel>
	{	
		GradientProgressBar _progress;
		GTButton _button;

		public decimal Quality
		{
			get { return _progress.Progress; }
			set { _progress.Progress = value; }
		}

		public RenewGrassPopup(Context context) : base(context)
		{		
			Initialize ();
		}

		public RenewGrassPopup(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			Initialize ();
		}

		public RenewGrassPopup(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{			
			Initialize ();
		}

		void Initialize()
		{									
			SetPopupContent (Resource.Layout.RenewGrassPopup);

			_button = FindViewById<GTButton> (Resource.Id.ButtonRenew);
			_progress = FindViewById<GradientProgressBar> (Resource.Id.ProgressBar);

			_progress.Sign = "%";
		}		

		protected override void Bind()
		{			
			Bind (_button, ViewModel.RenewCommand);
			Bind (_button, "Value", "Price");
			// Hidden once quality reaches 100: 99.5 shows the button and 100 hides it. The bound
			// value must be a boxed decimal for the cast.
			Bind (_button, "Visibility", "Quality", x => ((decimal)x < 100).ToVisibility());
			Bind (Resource.Id.ImageGrass, "ImageName", "ImageName");

			Bind (this, "Quality", "Quality");
		}
	}
}
