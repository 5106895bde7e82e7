/*
 * Tabbed transfer market screen in which three tabs share one table layout, each bound to a
 * different list property, with the quick search tab placed second. Each table tab shows either
 * its table or a NoDataView, both bound to the same list property. The quick search tab sets up a
 * position combo box, four range sliders with bounds from view-model constants, and a budget
 * switch. It restores the saved selections unless the tutorial is running. When the view model
 * reports "WasReset", every slider is reset.
 */
using System.Windows.Input;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using GALBERIX.Core;

namespace GALBERIX.Droid
{
	public class TransferMarketView : BaseTabbedView<TransferMarketViewModel>
	{
		GTRangeSlider _ageSlider;
		GTRangeSlider _strengthSlider;
		GTRangeSlider _talentSlider;
		GTRangeSlider _skillSlider;
		ComboBox _positionComboBox;

		public TransferMarketView(Context context)
			: base(context)
		{
			// The tab order is SearchResult, QuickSearch, BidsFavourites, MyAuctions, because
			// AddQuickSearch is called between the first two tables.
			AddTransfermarketTable("SearchResult".Translate(), "SearchResult", Character.Coach, "NoResultsDescription".Translate(), "QuickSearch".Translate(), "Reset".Translate(), ViewModel.GoToSearchCommand, ViewModel.ResetAndSearchCommand);
			AddQuickSearch();
			AddTransfermarketTable("BidsFavourites".Translate(), "BidsFavourites", Character.CoachCheer, "NoBidsDescription".Translate(), "QuickSearch".Translate(), "GoToTransfermarket".Translate(), ViewModel.GoToSearchCommand, ViewModel.GoToResultCommand);
			// MyAuctions passes null for the second button's text and command, so its empty view
			// is set up with a single button.
			AddTransfermarketTable("MyAuctions".Translate(), "MyAuctions", Character.CoachCheer, "NoAuctionsDescription".Translate(), "Squad".Translate(), null, ViewModel.GoToSquadCommand, null);
		}

		void AddTransfermarketTable(string tabName, string listPropertyName, Character character, string noDataMessage, string noDataButton1Text, string noDataButton2Text, ICommand noDataButton1Command, ICommand noDataButton2Command)
		{
			// The view is inflated without a parent and is then handed to AddTab.
			var view = LayoutInflater.From(Context).Inflate(Resource.Layout.transfermarket_table, null, false);
			AddTab(tabName, view);
			var transferGtTableView = view.FindViewById<GTTableView>(Resource.Id.transfer_results);
			transferGtTableView.RowHeight = 60;
			transferGtTableView.HeaderRow = ViewModel.PlayersListHeader;
			// The table and the NoDataView use opposite helpers on the same list property, so the
			// table shows when the list has rows and the empty view shows when it is null or
			// empty.
			Bind(transferGtTableView, "Visibility", listPropertyName, x => x.HideIfListIsNullOrEmpty());
			Bind(transferGtTableView, "Rows", listPropertyName);
			var noDataView = view.FindViewById<NoDataView>(Resource.Id.noDataView);
			noDataView.Character = character;
			noDataView.Message = noDataMessage;
			noDataView.Button1Text = noDataButton1Text;
			noDataView.Button2Text = noDataButton2Text;
			noDataView.Command1 = noDataButton1Command;
			noDataView.Command2 = noDataButton2Command;
			Bind(noDataView, "Visibility", listPropertyName, x => x.ShowIfListIsNullOrEmpty());
		}

		void AddQuickSearch()
		{
			var view = new QuickSearchView(Context);
			AddTab("QuickSearch".Translate(), view, "tab_quick_search");
			_positionComboBox = view.FindViewById<ComboBox>(Resource.Id.dropDownSearchPosition);
			_positionComboBox.TutorialControlId = "dropdown_position";
			_positionComboBox.Items = ViewModel.PositionsList;
			_positionComboBox.Text = "SelectPosition".Translate();
			Bind(_positionComboBox, "SelectedPosition");
			Bind(view, Resource.Id.transferSearchApplyButton, ViewModel.SearchCommand);
			var resetButton = view.FindViewById<GTButton>(Resource.Id.transferSearchResetButton);
			resetButton.ButtonType = ButtonType.Ghost;
			Bind(resetButton, ViewModel.ResetCommand);
			_ageSlider = view.FindViewById<GTRangeSlider>(Resource.Id.botPlayerAge);
			_ageSlider.MinValue = TransferMarketViewModel.AgeMin;
			_ageSlider.MaxValue = TransferMarketViewModel.AgeMax;
			_ageSlider.Name = "Age".Translate();
			// This overload binds the slider's two ends to the minimum and maximum properties.
			Bind(_ageSlider, "SelectedAgeMin", "SelectedAgeMax");
			_strengthSlider = view.FindViewById<GTRangeSlider>(Resource.Id.botPlayerSkill);
			_strengthSlider.DisplayMax = true;
			_strengthSlider.MinValue = TransferMarketViewModel.StrengthMin;
			_strengthSlider.MaxValue = TransferMarketViewModel.StrengthMax;
			_strengthSlider.Name = "Strength".Translate();
			Bind(_strengthSlider, "SelectedStrengthMin", "SelectedStrengthMax");
			_talentSlider = view.FindViewById<GTRangeSlider>(Resource.Id.botPlayerTalent);
			_talentSlider.MinValue = TransferMarketViewModel.TalentMin;
			_talentSlider.MaxValue = TransferMarketViewModel.TalentMax;
			_talentSlider.Name = "Talent".Translate();
			Bind(_talentSlider, "SelectedTalentMin", "SelectedTalentMax");
			_skillSlider = view.FindViewById<GTRangeSlider>(Resource.Id.botPlayerSelectedSkill);
			_skillSlider.DisplayMax = true;
			_skillSlider.MinValue = TransferMarketViewModel.SkillMin;
			_skillSlider.MaxValue = TransferMarketViewModel.SkillMax;
			_skillSlider.Name = "Skill".Translate();
			// A SkillIndex of -1 removes the skill slider from the layout with Gone. Any other
			// index shows it.
			Bind(_skillSlider, "Visibility", "SkillIndex", (x) => (int)x == -1 ? ViewStates.Gone : ViewStates.Visible);
			Bind(_skillSlider, "SelectedSkillMin", "SelectedSkillMax");
			var budgetSwitcher = view.FindViewById<GTSwitcher>(Resource.Id.botPlayerBudgetSwitch);
			Bind(budgetSwitcher, "IsBudgetLimited");
			// Saved ranges are applied only outside the tutorial and only when settings were
			// loaded; otherwise the sliders keep their initial positions.
			if (!TutorialManager.Instance.InProgress && ViewModel.LoadedSettings != null)
			{
				_ageSlider.SetSelection(ViewModel.LoadedSettings.SelectedAgeMin, ViewModel.LoadedSettings.SelectedAgeMax);
				_talentSlider.SetSelection(ViewModel.LoadedSettings.SelectedTalentMin, ViewModel.LoadedSettings.SelectedTalentMax);
				_strengthSlider.SetSelection(ViewModel.LoadedSettings.SelectedStrengthMin, ViewModel.LoadedSettings.SelectedStrengthMax);
				_skillSlider.SetSelection(ViewModel.LoadedSettings.SelectedSkillMin, ViewModel.LoadedSettings.SelectedSkillMax);
			}
		}

		protected override void OnPropertyChanged(string propertyName)
		{
			base.OnPropertyChanged(propertyName);
			// After a reset in the view model, the slider handles are reset as well.
			if (propertyName == "WasReset")
			{
				_ageSlider.Reset();
				_strengthSlider.Reset();
				_skillSlider.Reset();
				_talentSlider.Reset();
			}
		}
	}

	/// <summary>
	/// Container for the quick search layout that closes its position dropdown when the tab is
	/// left. All three constructors call Initialize, so the layout is inflated whether the view is
	/// created in code or from XML.
	/// </summary>
	public class QuickSearchView : Android.Widget.FrameLayout, ITabView
	{
		public QuickSearchView(Context context)
			: base(context)
		{
			Initialize();
		}

		public QuickSearchView(Context context, Android.Util.IAttributeSet attrs)
			: base(context, attrs)
		{
			Initialize();
		}

		public QuickSearchView(Context context, Android.Util.IAttributeSet attrs, int defStyle)
			: base(context, attrs, defStyle)
		{
			Initialize();
		}

		void Initialize()
		{
			// The layout is inflated with attachToRoot set to true into this FrameLayout, which is
			// why TransferMarketView can find the combo box, sliders and buttons with FindViewById
			// on this view.
			LayoutInflater.From(Context).Inflate(Resource.Layout.transfermarket_tabdata, this, true);
		}

		public void OnTabDisappearing()
		{
			// The combo box is looked up on every call instead of being stored in a field.
			FindViewById<ComboBox>(Resource.Id.dropDownSearchPosition).CloseMenu();
		}
	}
}
