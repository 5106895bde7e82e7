/*
 * Lays out the individual training screen: a combo box of free players, details of the selected
 * player, a skill picker with its current value, a train button and a table of trained players,
 * all bound to IndividualTrainingViewModel. AddIndividualTrainingView must run first because it
 * calls SetContent, and AddIndividualTrainingTable then looks up its table in that content. Both
 * combo boxes are kept in fields because their menus are coordinated: focusing one closes the
 * other's menu, and both are closed in OnDisappearing and OnTabDisappearing.
 */
using System;
using Android.Content;
using GALBERIX.Core;
using Object = Java.Lang.Object;

namespace GALBERIX.Droid
{
	public class IndividualTrainingView : BaseView<IndividualTrainingViewModel>, ITabView
	{
		private ComboBox _freePlayers;
		private ComboBox _selectSkills;

		public IndividualTrainingView(Context context) : base(context)
		{
			AddIndividualTrainingView();
			AddIndividualTrainingTable();
		}

		private void AddIndividualTrainingView()
		{
			SetContent(Resource.Layout.IndividualTrainingView);
			// The free-players label follows the same FreePlayersItems list as the combo box and
			// is hidden through HideIfListIsNullOrEmpty.
			Bind(Resource.Id.FreePlayersLabel, VisibilityPropertyName, () => ViewModel.FreePlayersItems, HideIfListIsNullOrEmpty);
			_freePlayers = FindViewById<ComboBox>(Resource.Id.SelectFreePlayersComboBox);
			_freePlayers.FocusChanged += OnComboBoxFocusChanged;
			Bind(_freePlayers, ItemsPropertyName, () => ViewModel.FreePlayersItems);
			Bind(_freePlayers, SelectedValuePropertyName, () => ViewModel.SelectedPlayer);
			
			Bind(Resource.Id.NextPlayerButton, ViewModel.NextPlayerCommand);
			
			var playerAvater = FindViewById<PlayerRoundAvatar>(Resource.Id.CurrentPlayerRoundAvatar);
			// SelectedPlayer is cast with as, so a null or non-TrainingPlayerData value yields
			// null. Name and position then fall back to an empty string, and the interpolated age,
			// talent and strength become empty text.
			Bind(playerAvater, CountryCodePropertyName, () => ViewModel.SelectedPlayer, x => (x as TrainingPlayerData)?.Country);
			Bind(playerAvater, HeadNamePropertyName, () => ViewModel.SelectedPlayer, x => (x as TrainingPlayerData)?.Head);
			Bind(Resource.Id.CurrentPlayerNameLabel, TextPropertyName, () => ViewModel.SelectedPlayer, x => (x as TrainingPlayerData)?.Name ?? "");
			Bind(Resource.Id.CurrentPlayerAgeLabel, TextPropertyName, () => ViewModel.SelectedPlayer, x => $"{(x as TrainingPlayerData)?.Age}");
			Bind(Resource.Id.CurrentPlayerTalentLabel, TextPropertyName, () => ViewModel.SelectedPlayer, x => $"{(x as TrainingPlayerData)?.Talent}");
			Bind(Resource.Id.CurrentPlayerPosLabel, TextPropertyName, () => ViewModel.SelectedPlayer, x => (x as TrainingPlayerData)?.GetShortPositionName() ?? "");
			// N1 gives one decimal in the current culture, e.g. 7.26 shows as "7.3" where the
			// decimal separator is a dot.
			Bind(Resource.Id.CurrentPlayerStrengthValue, TextPropertyName, () => ViewModel.SelectedPlayer, x => $"{(x as TrainingPlayerData)?.Strength:N1}");
			Bind(Resource.Id.CurrentPlayerStrength, StrengthPropertyName, () => ViewModel.SelectedPlayer, x => (x as TrainingPlayerData)?.Strength);

			Bind(Resource.Id.CurrentSkillValue, TextPropertyName, () => ViewModel.SelectedSkillName);
			Bind(Resource.Id.CurrentSkillValue1, TextPropertyName, () => ViewModel.SelectedSkillValue, x => string.Format("{0:N1}", x));

			var trainButton = FindViewById<GTButton>(Resource.Id.TrainButton);
			// The tutorial's InProgress value is read only once, when the view is built, and is
			// used as the train command's parameter.
			trainButton.CommandParameter = TutorialManager.Instance.InProgress;
			Bind(trainButton, ValuePropertyName, () => ViewModel.TrainPrice); 
			Bind(trainButton, CommandPropertyName, () => ViewModel.TrainCommand); 
			Bind(trainButton, EnabledPropertyName, () => ViewModel.IsTrainButtonEnabled); 

			_selectSkills = FindViewById<ComboBox>(Resource.Id.SelectSkillsComboBox);
			_selectSkills.FocusChanged += OnComboBoxFocusChanged;
			// Items are assigned directly before the selected index is bound by name.
			_selectSkills.Items = ViewModel.SkillsItems;
			Bind(_selectSkills, nameof(ViewModel.SelectedSkillIndex));
		}

		private void AddIndividualTrainingTable()
		{
			var table = FindViewById<GTTableView>(Resource.Id.IndividualTrainingTrainedPlayersTable);
			table.HeaderRow = ViewModel.PlayersListHeader;
			table.NoDataMessage = ViewModel.NoPlayersMessage;
			table.RowHeight = 60;
			Bind(table, RowsPropertyName, () => ViewModel.TrainedPlayersList);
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

		/// <summary>
		/// Keeps at most one of the two menus open. When one combo box gains focus, the other's
		/// menu is closed; a loss of focus changes nothing.
		/// </summary>
		private void OnComboBoxFocusChanged(object sender, bool isFocused)
		{
			if (sender == _freePlayers && isFocused)
			{
				_selectSkills.CloseMenu();
				return;
			}

			if (sender == _selectSkills && isFocused)
			{
				_freePlayers.CloseMenu();
			}
		}

		/// <summary>
		/// Closes both menus, whether the whole view or only its tab disappears.
		/// </summary>
		private void ResetUI()
		{
			_freePlayers.CloseMenu();
			_selectSkills.CloseMenu();
		}
	}
}
