/*
 * Builds the training camp page, where each child of the camp container is one camp bound by
 * position to CampItems[i]. BookedCampIndex decides what shows: at -1 or below no camp is booked,
 * so every book button is visible and every row is opaque. At an actual index the book buttons are
 * hidden on every row, only the booked row shows the cancel button and time left, and the other
 * rows fade to half alpha. Each row has a euro button and a stars button that share BookCommand
 * and differ only in their command parameter.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using GALBERIX.Core;

namespace GALBERIX.Droid
{
	public class TrainingCampView : BaseView<TrainingCampViewModel>
	{
		public TrainingCampView(Context context)
			: base(context)
		{
			SetContent(Resource.Layout.training_camp_fragment);

			var campContainer = FindViewById<Android.Widget.LinearLayout>(Resource.Id.lnl_container_camps);
			// Child i binds to CampItems[i], so the layout must not hold more camp rows than
			// CampItems has entries.
			for (var i = 0; i < campContainer.ChildCount; i++)
			{
				var containerCamp = campContainer.GetChildAt(i);
				SetBindings(containerCamp, i);
			}
		}

		void SetBindings(Android.Views.View view, int index)
		{
			var campNameTv = view.FindViewById<Android.Widget.TextView>(Resource.Id.tv_camp_name);
			Bind(campNameTv, "Text", "CampItems", x => GetCampName(x, index));
			var campEffectTv = view.FindViewById<Android.Widget.TextView>(Resource.Id.tv_effect_detail);
			Bind(campEffectTv, "Text", "CampItems", x => GetEffect(x, index));
			var bookCampButtonEuro = view.FindViewById<GTButton>(Resource.Id.bt_book_camp_euro);
			bookCampButtonEuro.Title = "Book".Translate();
			// The parameter is fixed at bind time and carries the row index, with false here and
			// true on the stars button, so BookCommand can tell which camp and which button was
			// used.
			bookCampButtonEuro.CommandParameter = new TrainingCampBookParameter(index, false);
			Bind(bookCampButtonEuro, "Value", "CampItems", x => GetCampEuroCost(x, index));
			// The cast requires BookedCampIndex to arrive as a boxed int.
			Bind(bookCampButtonEuro, "Visibility", "BookedCampIndex", x => GetCampButtonVisibility((int)x));
			Bind(bookCampButtonEuro, ViewModel.BookCommand);
			var bookCampButtonStars = view.FindViewById<GTButton>(Resource.Id.bt_book_camp_stars);
			bookCampButtonStars.Title = "Book".Translate();
			bookCampButtonStars.CommandParameter = new TrainingCampBookParameter(index, true);
			bookCampButtonStars.IsPremium = true;
			Bind(bookCampButtonStars, "Value", "CampItems", x => GetCampStarsCost(x, index));
			Bind(bookCampButtonStars, "Visibility", "BookedCampIndex", x => GetCampButtonVisibility((int)x));
			Bind(bookCampButtonStars, ViewModel.BookCommand);
			var cancelCampButton = view.FindViewById<Android.Widget.Button>(Resource.Id.bt_done);
			Bind(cancelCampButton, "Visibility", "BookedCampIndex", x => GetBookedVisibility((int)x, index));
			Bind(cancelCampButton, ViewModel.CancelCommand);
			var timeLeftTv = view.FindViewById<GTLabel>(Resource.Id.tv_time_needed);
			Bind(timeLeftTv, "Text", "TimeLeftText");
			Bind(timeLeftTv, "Visibility", "BookedCampIndex", x => GetBookedVisibility((int)x, index));
			var timeNeededIcon = view.FindViewById<GTLabel>(Resource.Id.icon_time_needed);
			Bind(timeNeededIcon, "Visibility", "BookedCampIndex", x => GetBookedVisibility((int)x, index));
			var containerImageCamp = view.FindViewById<GTImageView>(Resource.Id.iv_background_icon_training_camp);
			Bind(containerImageCamp, "ImageName", "CampItems", x => GetCampImage(x, index));
			// Alpha is bound on the whole row, so the name, buttons and image fade together.
			Bind(view, "Alpha", "BookedCampIndex", x => GetCampImageAlpha((int)x, index));
		}

		/// <summary>
		/// With a booked index of 1, row 1 gets alpha 1 and every other row 0.5. With -1, every row
		/// gets 1.
		/// </summary>
		float GetCampImageAlpha(int x, int index)
		{
			if (x == index || x <= -1)
			{
				return 1;
			}
			return 0.5f;
		}

		ViewStates GetCampButtonVisibility(int x)
		{
			if (x <= -1)
			{
				return ViewStates.Visible;
			}
			return ViewStates.Invisible;
		}

		/// <summary>
		/// Invisible, rather than Gone, keeps the space of hidden controls so the rows do not shift
		/// when a camp is booked.
		/// </summary>
		ViewStates GetBookedVisibility(int x, int index)
		{
			if (x == index)
			{
				return ViewStates.Visible;
			}
			return ViewStates.Invisible;
		}

		string GetCampName(object x, int number)
		{

			if (x is TrainingCampItem[] trainingCampList)
			{
				return trainingCampList[number].Name;
			}
			return string.Empty;
		}

		string GetCampImage(object x, int number)
		{

			if (x is TrainingCampItem[] trainingCampList)
			{
				return trainingCampList[number].Image;
			}
			return string.Empty;
		}

		string GetEffect(object x, int number)
		{

			if (x is TrainingCampItem[] trainingCampList)
			{
				// The translated EffectKey is used as a format string, with Power filling its {0}
				// placeholder.
				return string.Format(trainingCampList[number].EffectKey.Translate(), trainingCampList[number].Power);
			}
			return string.Empty;
		}

		int GetCampEuroCost(object x, int number)
		{
			if (x is TrainingCampItem[] trainingCampList)
			{
				return trainingCampList[number].PriceEuro;
			}
			return 0;
		}

		int GetCampStarsCost(object x, int number)
		{
			if (x is TrainingCampItem[] trainingCampList)
			{
				return trainingCampList[number].PriceStars;
			}
			return 0;
		}
	}
}
