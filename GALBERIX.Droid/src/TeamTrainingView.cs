/*
 * Builds the team training tab, with one combo box for a main skill and one for a sub-skill, each
 * with a title and an icon bound to the view model, plus efficiency, save and time-left widgets.
 * The focus handler keeps at most one skill menu open at a time, and ResetUI closes both menus
 * when the page or the tab disappears. The efficiency and time-left colors come from status enums
 * mapped to color resources, with gray as the fallback.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using GALBERIX.Core;

namespace GALBERIX.Droid
{
	public class TeamTrainingView : BaseView<TeamTrainingViewModel>, ITabView
	{
		readonly ComboBox _mainSkillComboBox;
		readonly ComboBox _subSkillComboBox;

		public TeamTrainingView(Context context)
			: base(context)
		{
			SetContent(Resource.Layout.team_training);
			_mainSkillComboBox = FindViewById<ComboBox>(Resource.Id.dropDownChooseSkill1);
			// Items are assigned once from the view model, while only the selected index is bound.
			_mainSkillComboBox.Items = ViewModel.MainSkills;
			_mainSkillComboBox.FocusChanged += OnComboBoxFocusChanged;
			Bind(_mainSkillComboBox, "MainSkillIndex");

			// Both skill containers reuse the same inner ids, so the title and icon are looked up
			// inside each container; a search on the whole view would return the first match for
			// both.
			var mainConstraint = FindViewById<AndroidX.ConstraintLayout.Widget.ConstraintLayout>(Resource.Id.mainskill_container);
			var mainView = (View)mainConstraint; 

			var mainskillName = mainView.FindViewById<Android.Widget.TextView>(Resource.Id.tvFieldTitle);
			Bind(mainskillName, "Text", "MainSkillName");
			var mainIcon = mainView.FindViewById<GTImageView>(Resource.Id.ivHelpOptionField);
			mainIcon.Tag = "mainskill_button";
			// The icon name follows the main index, so index 2 gives "skill2".
			Bind(mainIcon, "ImageName", "MainSkillIndex", x => $"skill{x}");
			Bind(mainIcon, "Command", "OpenMainSkillPopupCommand");

			_subSkillComboBox = FindViewById<ComboBox>(Resource.Id.dropDownChooseSkill2);
			_subSkillComboBox.Items = ViewModel.SubSkills;
			_subSkillComboBox.FocusChanged += OnComboBoxFocusChanged;
			Bind(_subSkillComboBox, "SubSkillIndex");

			var subConstraint = FindViewById<AndroidX.ConstraintLayout.Widget.ConstraintLayout>(Resource.Id.underskill_container);
			var subView = (View)subConstraint;

			var subSkillName = subView.FindViewById<Android.Widget.TextView>(Resource.Id.tvFieldTitle);
			Bind(subSkillName, "Text", "SubSkillName");
			var subIcon = subView.FindViewById<GTImageView>(Resource.Id.ivHelpOptionField);
			// Sub-skill icons come after the main-skill ones, offset by 4, so sub index 1 gives
			// "skill5". The cast requires SubSkillIndex to arrive as a boxed int.
			Bind(subIcon, "ImageName", "SubSkillIndex", x => $"skill{(int)x + 4}");
			Bind(subIcon, ViewModel.OpenSubSkillPopupCommand);

			var efficiency = FindViewById<GTLabel>(Resource.Id.tvEfficiencyValue);
			Bind(efficiency, "Text", "EfficiencyValue", x => $"{x:N0}%");
			Bind(efficiency, "ColorId", "TeamTrainingStatus", x => GetColor(x));
			var efficiencyname = FindViewById<GTLabel>(Resource.Id.tvEfficiencyTitle);
			Bind(efficiencyname, "Text", "EfficiencyText");
			Bind(efficiencyname, "ColorId", "TeamTrainingStatus", x => GetColor(x));
			var applyTrainingButton = FindViewById<GTButton>(Resource.Id.button_apply_training);
			Bind(applyTrainingButton, ViewModel.SaveCommand);
			Bind(applyTrainingButton, "Enabled", "IsSaveEnabled");

			// The time-left title is hidden whenever the time-left text is null or empty.
			Bind(Resource.Id.tvTimeLeftTitle, "Visibility", "TimeLeftText", x => x.HideIfNullOrEmpty());
			var timeLeftText = FindViewById<GTLabel>(Resource.Id.tvTimeLeftValue);
			Bind(timeLeftText, "Text", "TimeLeftText");
			Bind(timeLeftText, "ColorId", "DecreaseStatus", x => GetDecreaseColor(x));
		}

		/// <summary>
		/// When one combo box gains focus, the other one's menu is closed. A loss of focus does
		/// nothing.
		/// </summary>
		private void OnComboBoxFocusChanged(object sender, bool isFocused)
		{
			if (sender == _subSkillComboBox && isFocused)
			{
				_mainSkillComboBox.CloseMenu();
			}
			else if (sender == _mainSkillComboBox && isFocused)
			{
				_subSkillComboBox.CloseMenu();
			}
		}

		/// <summary>
		/// Boost maps to green and Warning to orange. Any other status, or a value that is not a
		/// TeamTrainingStatus, maps to gray.
		/// </summary>
		int GetColor(object x)
		{
			if (x is TeamTrainingStatus status)
			{
				switch (status)
				{
					case TeamTrainingStatus.Boost: return Resource.Color.star_green;
					case TeamTrainingStatus.Warning: return Resource.Color.warning_orange;
				}
			}
			return Resource.Color.tc_gray_3;
		}

		/// <summary>
		/// Uses the same mapping as GetColor, but for GeneralStatus, with Success taking the green.
		/// </summary>
		int GetDecreaseColor(object x)
		{
			if (x is GeneralStatus status)
			{
				switch (status)
				{
					case GeneralStatus.Success: return Resource.Color.star_green;
					case GeneralStatus.Warning: return Resource.Color.warning_orange;
				}
			}
			return Resource.Color.tc_gray_3;
		}

		public override void OnDisappearing()
		{
			base.OnDisappearing();
			ResetUI();
		}

		public void OnTabDisappearing()
		{
			ResetUI();
		}

		private void ResetUI()
		{
			_mainSkillComboBox.CloseMenu();
			_subSkillComboBox.CloseMenu();
		}
	}
}
