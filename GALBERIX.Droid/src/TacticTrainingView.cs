/*
 * Builds the tactics training tab from a layout and ties each widget to view-model properties
 * through Bind, so labels, picture and buttons follow the view model instead of being set
 * directly. The dropdown's selected tactic drives the picture and the name labels. A three-entry
 * counter bonus list drives six counter labels, and each tactic level row is bound by its position
 * in the layout. Small converters turn the bound object into a string or int and fall back to an
 * empty string or zero when it is not the expected type. The dropdown menu is closed whenever the
 * page or the tab disappears.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Renderscripts;
using Android.Views;
using AndroidX.Core.Graphics;
using GALBERIX.Core;
using SkiaSharp;

namespace GALBERIX.Droid
{
	public class TacticTrainingView : BaseView<TacticTrainingViewModel>, ITabView
	{
		/// <summary>
		/// Kept as a field because ResetUI has to close this dropdown's menu after construction.
		/// </summary>
		readonly ComboBox _tactics;

		public TacticTrainingView(Context context)
			: base(context)
		{
			SetContent(Resource.Layout.tactics_training);
			_tactics = FindViewById<ComboBox>(Resource.Id.dropDownChooseTactic);
			Bind(_tactics, "Items", "TacticsItems");
			Bind(_tactics, "SelectedValue", "SelectedTactic");
			var tacticPicture = FindViewById<GTImageView>(Resource.Id.tacticPicture);
			// The picture name is "tactic" plus the selected tactic's position in TacticsList, so
			// the third entry gives "tactic2".
			Bind(tacticPicture, "ImageName", "SelectedTactic", x => GetTacticImage(x));
			Bind(tacticPicture, ViewModel.OpenTacticsPopupCommand);
			var applyButton = FindViewById<Android.Widget.Button>(Resource.Id.btApplyTactic);
			Bind(applyButton, ViewModel.SaveCommand);
			Bind(applyButton, "Enabled", "IsSaveEnabled");
			var activeTactic = FindViewById<Android.Widget.TextView>(Resource.Id.tvTacticName);
			Bind(activeTactic, "Text", "SelectedTactic", x => GetTacticName(x));
			var offensiveTactics = FindViewById<Android.Widget.TextView>(Resource.Id.tvAttacking);
			Bind(offensiveTactics, "Text", "SelectedTactic", x => GetTacticName(x));
			var defensiveTactics = FindViewById<Android.Widget.TextView>(Resource.Id.tvDefensive);
			Bind(defensiveTactics, "Text", "SelectedTactic", x => GetTacticName(x));
			var possesionTactics = FindViewById<Android.Widget.TextView>(Resource.Id.tvPossesion);
			Bind(possesionTactics, "Text", "SelectedTactic", x => GetTacticName(x));
			var firstCounter = FindViewById<Android.Widget.TextView>(Resource.Id.tvFirstCounterValue);
			// Fixed indices 0, 1 and 2 require SelectedBonusList to hold at least three entries,
			// since the converters index the array directly.
			Bind(firstCounter, "Text", "SelectedBonusList", x => GetCounterTacticName(x, 0));
			var secondCounter = FindViewById<Android.Widget.TextView>(Resource.Id.tvSecondCounterValue);
			Bind(secondCounter, "Text", "SelectedBonusList", x => GetCounterTacticName(x, 1));
			var lastCounter = FindViewById<Android.Widget.TextView>(Resource.Id.tvLastCounterValue);
			Bind(lastCounter, "Text", "SelectedBonusList", x => GetCounterTacticName(x, 2));
			var firstCounterStatus = FindViewById<Android.Widget.TextView>(Resource.Id.tvFirstCounterStatus);
			Bind(firstCounterStatus, "Text", "SelectedBonusList", x => GetCounterTacticBonus(x, 0));
			var secondCounterStatus = FindViewById<Android.Widget.TextView>(Resource.Id.tvSecondCounterStatus);
			Bind(secondCounterStatus, "Text", "SelectedBonusList", x => GetCounterTacticBonus(x, 1));
			var lastCounterStatus = FindViewById<Android.Widget.TextView>(Resource.Id.tvLastCounterStatus);
			Bind(lastCounterStatus, "Text", "SelectedBonusList", x => GetCounterTacticBonus(x, 2));

			var containerTacticsLevels = FindViewById<Android.Widget.LinearLayout>(Resource.Id.llContainerTacticsLevels);
			// Child i of the levels container is bound to TacticsList[i], so the layout must not
			// have more rows than the list has entries.
			for (var i = 0; i < containerTacticsLevels.ChildCount; i++)
			{
				var containerTacticLevel = containerTacticsLevels.GetChildAt(i);
				SetBindings(containerTacticLevel, i);
			}
		}

		void SetBindings(Android.Views.View view, int index)
		{
			var tacticLevelProgress = view.FindViewById<TacticsProgressBar>(Resource.Id.pbTacticLevel);
			Bind(tacticLevelProgress, "Progress", "TacticsList", (x) => GetTacticsProgress(x, index));
			var tacticLevelLevel = view.FindViewById<Android.Widget.TextView>(Resource.Id.tvLevelValue);
			// Shows the same value as the progress bar with a percent sign, so a Value of 40 reads
			// "40%".
			Bind(tacticLevelLevel, "Text", "TacticsList", (x) => $"{GetTacticsProgress(x, index)}%");
			var tacticLevelName = view.FindViewById<Android.Widget.TextView>(Resource.Id.tvLevelTactic);
			Bind(tacticLevelName, "Text", "TacticsList", (x) => GetTacticsProgressName(x, index));

		}

		string GetTacticImage(object x)
		{
			if (x is TacticData selectedTactic && ViewModel.TacticsList != null && ViewModel.TacticsList.Length > 0)
			{
				return $"tactic{Array.IndexOf(ViewModel.TacticsList, selectedTactic)}";
			}
			return string.Empty;
		}

		string GetTacticName(object x)
		{
			if (x is TacticData selectedTactic)
			{
				return selectedTactic.Name;
			}
			return string.Empty;
		}

		string GetCounterTacticName(object x, int index)
		{
			if (x is CounterTactic[] SelectedBonusList)
			{
				return SelectedBonusList[index].TacticName;
			}
			return string.Empty;
		}

		string GetCounterTacticBonus(object x, int index)
		{
			if (x is CounterTactic[] SelectedBonusList)
			{
				// N1 gives one decimal place, so a Bonus of 2.5 and a MaxBonus of 10 read "2.5% /
				// 10.0%", with the decimal separator taken from the current culture.
				return $"{SelectedBonusList[index].Bonus:N1}% / {SelectedBonusList[index].MaxBonus:N1}%";
			}
			return string.Empty;
		}

		int GetTacticsProgress(object x, int index)
		{
			if (x is TacticData[] tacticList)
			{
				return tacticList[index].Value;
			}
			return 0;
		}

		string GetTacticsProgressName(object x, int index)
		{
			if (x is TacticData[] tacticList)
			{
				return tacticList[index].Name;
			}
			return string.Empty;
		}

		/// <summary>
		/// Closes the dropdown after the base handling so an open menu does not linger when the
		/// page goes away.
		/// </summary>
		public override void OnDisappearing()
		{
			base.OnDisappearing();
			ResetUI();
		}

		/// <summary>
		/// A tab switch does not pass through OnDisappearing, so the menu is closed here as well.
		/// </summary>
		public void OnTabDisappearing()
		{
			ResetUI();
		}

		private void ResetUI()
		{
			_tactics.CloseMenu();
		}

	}
}
