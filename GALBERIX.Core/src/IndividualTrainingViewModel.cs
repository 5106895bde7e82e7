/*
 * UpdateData is the one path by which server data reaches this screen. It splits the players into
 * those in training, shown as table rows with renew and cancel buttons, and free players, offered
 * in a combo box. Train, Renew and RenewAll first have ResourceService confirm the spend; then
 * every action goes through Run, which feeds a successful answer back into UpdateData. Changes to
 * SelectedPlayer and SelectedSkillIndex cascade into the derived skill name, skill value and train
 * button state. The inherited timer is reset on each update to count down to the earliest end
 * date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace GALBERIX.Core
{
    /// <summary>
    /// The individual training tab of the Training screen: a free player trains one skill at the
    /// training price; the players in training can be renewed (at the price) or cancelled.
    /// </summary>
    public class IndividualTrainingViewModel : TrainingTimerViewModel
    {
        /// <summary>
        /// SkillIndex values index into this array; SkillsItems, SelectedSkillName and the table's
        /// skill column all read from it.
        /// </summary>
        private readonly string[] _skills = Skill.GetAllSkills();
        /// <summary>
        /// Null until the first UpdateData, and while null it keeps the train button disabled.
        /// </summary>
        private IndividualTrainingData _data;
        private List<ComboBoxItem> _freePlayersItems;
        private TrainingPlayerData _selectedPlayer;
        private int _selectedSkillIndex;
        private int _trainPrice;
        private bool _isTrainButtonEnabled;
        private List<ITableRow> _trainedPlayersList;

        #region Properties

        public List<ComboBoxItem> FreePlayersItems { get => _freePlayersItems; set => Set(ref _freePlayersItems, value); }

        public TrainingPlayerData SelectedPlayer { get => _selectedPlayer; set => Set(ref _selectedPlayer, value); }

        public List<ComboBoxItem> SkillsItems { get; }

        public int SelectedSkillIndex { get => _selectedSkillIndex; set => Set(ref _selectedSkillIndex, value); }

        /// <summary>
        /// SelectedSkillIndex must stay within _skills, because the array indexer has no fallback.
        /// </summary>
        public string SelectedSkillName => _skills[SelectedSkillIndex];

        /// <summary>
        /// Reads the selected player's value for the selected skill by position; no player, no
        /// skill list or an index past the end all give 0.
        /// </summary>
        public decimal SelectedSkillValue => SelectedPlayer?.Skills?.ElementAtOrDefault(SelectedSkillIndex) ?? 0;

        public int TrainPrice { get => _trainPrice; set => Set(ref _trainPrice, value); }

        public bool IsTrainButtonEnabled { get => _isTrainButtonEnabled; set => Set(ref _isTrainButtonEnabled, value); }

        public List<ITableRow> TrainedPlayersList { get => _trainedPlayersList; set => Set(ref _trainedPlayersList, value); }

        /// <summary>
        /// A new header is built on each read; its six columns match, in order, the cells
        /// UpdateData puts into each row.
        /// </summary>
        public HeaderRow PlayersListHeader => new HeaderRow(new[]
        {
            new HeaderCell(CellType.Avatar, 100),
            new HeaderCell("Name".Translate(), 250, TableCellAlignment.Left, CellType.TextTimer),
            new HeaderCell("Skill".Translate(), 200),
            new HeaderCell("Change".Translate(), 100),
            new HeaderCell("Renew".Translate(), 200, cellType: CellType.Button),
            new HeaderCell("Cancel".Translate(), 200, cellType: CellType.Button)
        });

        public string NoPlayersMessage => "NoPlayersInTraining".Translate();

        public ICommand NextPlayerCommand { get; }

        public ICommand TrainCommand { get; }

        public ICommand RenewCommand { get; }

        public ICommand CancelCommand { get; }

        #endregion

        /// <summary>
        /// Also adds a RenewAll entry to the Training screen's context menu through ShellViewModel.
        /// </summary>
        public IndividualTrainingViewModel()
        {
            SkillsItems = _skills.ToComboBoxItems(x => x);
            NextPlayerCommand = new Command(NextPlayer);
            // The bool parameter of TrainCommand is the tutorial flag that Train reads.
            TrainCommand = new AsyncCommand<bool>(Train);
            RenewCommand = new AsyncCommand<TrainingPlayerData>(Renew);
            CancelCommand = new AsyncCommand<TrainingPlayerData>(Cancel);
            ShellViewModel.AddContextMenuItem(ScreenIdentifier.Training, 3, "RenewAll".Translate(), new AsyncCommand(RenewAll));
        }

        public void UpdateData(IndividualTrainingData data)
        {
            _data = data;
            TrainPrice = data.Price;
            // A null player list counts as empty, so both lists and the timer are still reset.
            var players = data.Players ?? new List<TrainingPlayerData>();
            var trained = players.Where(x => !x.IsFree).ToList();
            // Each row's buttons carry that row's player as the command parameter, so Renew and
            // Cancel act on it; the renew button shows the current TrainPrice.
            TrainedPlayersList = trained.Select(p => new TableRow(
                new AvatarCell(p.Country, p.Head),
                new TextTimerCell(p.Name, p.EndDateValue),
                new TextCell(_skills[p.SkillIndex]),
                new TextCell($"+{p.SkillChange:N1}", color: TableCellColor.Positive),
                new ButtonCell("Renew".Translate(), value: TrainPrice, command: RenewCommand, commandParameter: p),
                new ButtonCell("Cancel".Translate(), ButtonType.Cancel, command: CancelCommand, commandParameter: p)
            )).ToList<ITableRow>();
            var free = players.Where(x => x.IsFree).ToList();
            // The selected id is read before the items are replaced, so the same player stays
            // selected if still free; otherwise the first free player is chosen, or null when
            // there is none.
            var selectedId = SelectedPlayer?.ID;
            FreePlayersItems = free.ToComboBoxItems(x => x.Name);
            SelectedPlayer = free.FirstOrDefault(x => x.ID == selectedId) ?? free.FirstOrDefault();
            // This call is needed even when the selection is unchanged, because _data and the
            // trained count it depends on have just been replaced.
            UpdateTrainButton();
            // The timer stops first and restarts only when someone is in training, counting to the
            // soonest EndDateValue; with end times 10:00 and 09:30, it counts to 09:30.
            StopTimer();
            if (trained.Any())
                SetEndDate(trained.Min(x => x.EndDateValue));
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            switch (propertyName)
            {
                case nameof(SelectedPlayer):
                    // Selecting a player moves the skill to that player's SkillIndex; clearing the
                    // selection keeps the last index.
                    if (SelectedPlayer != null)
                        SelectedSkillIndex = SelectedPlayer.SkillIndex;
                    // Raised explicitly because the value depends on the player even when the
                    // skill index stays the same.
                    OnPropertyChanged(nameof(SelectedSkillValue));
                    UpdateTrainButton();
                    break;
                case nameof(SelectedSkillIndex):
                    OnPropertyChanged(nameof(SelectedSkillName));
                    OnPropertyChanged(nameof(SelectedSkillValue));
                    break;
            }
        }

        private void UpdateTrainButton()
        {
            // The _data check comes before the count, so the list is read only after UpdateData
            // has filled it. For example, 3 players in training with MaxPlayers of 3 disables the
            // button.
            IsTrainButtonEnabled = SelectedPlayer != null && _data != null && TrainedPlayersList.Count < _data.MaxPlayers;
        }

        private void NextPlayer()
        {
            if (FreePlayersItems == null || FreePlayersItems.Count == 0)
                return;
            // Steps to the next free player and wraps round: with 3 items, index 2 goes to 0, and
            // a selection not found gives -1, which moves to the first item.
            int index = FreePlayersItems.FindIndex(x => x.Value == SelectedPlayer);
            SelectedPlayer = (TrainingPlayerData)FreePlayersItems[(index + 1) % FreePlayersItems.Count].Value;
        }

        /// <summary>
        /// In the tutorial the training is paid without the question.
        /// </summary>
        private async Task Train(bool isTutorial)
        {
            var player = SelectedPlayer;
            // The question is formatted with the player's name, the skill name and TrainPrice, in
            // that order; the player is captured before any await.
            var question = isTutorial ? null : string.Format("IndividualTrainingQuestion".Translate(), player.Name, SelectedSkillName, TrainPrice);
            // A false result from SpentMoney ends the call before any request is sent.
            if (!await ResourceService.SpentMoney(TrainPrice, "IndividualTraining".Translate(), question))
                return;
            await Run(() => _trainingService.StartIndividualTraining(new IndividualTrainingInfo { PlayerId = player.ID, SkillIndex = SelectedSkillIndex }));
        }

        private async Task Renew(TrainingPlayerData player)
        {
            if (!await ResourceService.SpentMoney(TrainPrice, "Renew".Translate(), string.Format("RenewTrainingQuestion".Translate(), player.Name, TrainPrice)))
                return;
            // Sends the row's own SkillIndex, not the skill selected in the combo box.
            await Run(() => _trainingService.RenewIndividualTraining(new IndividualTrainingInfo { PlayerId = player.ID, SkillIndex = player.SkillIndex }));
        }

        private async Task RenewAll()
        {
            // Charges TrainPrice for each row of the table; a price of 500 with 4 players in
            // training asks for 2000.
            int price = TrainPrice * TrainedPlayersList.Count;
            if (!await ResourceService.SpentMoney(price, "RenewAll".Translate(), string.Format("RenewAllTrainingsQuestion".Translate(), price)))
                return;
            await Run(() => _trainingService.RenewAllIndividualTrainings());
        }

        /// <summary>
        /// Cancelling costs nothing, so no spend is confirmed before the request.
        /// </summary>
        private Task Cancel(TrainingPlayerData player)
        {
            return Run(() => _trainingService.CancelIndividualTraining(new IndividualTrainingInfo { PlayerId = player.ID, SkillIndex = player.SkillIndex }));
        }

        /// <summary>
        /// A refused call gives the spent money back to the balance shown.
        /// </summary>
        private async Task Run(Func<Task<IndividualTrainingData>> call)
        {
            IsBusy = true;
            // Every call answers with a full IndividualTrainingData, so a successful answer
            // redraws the whole screen.
            var response = await call();
            if (response.Status == ResponseStatus.OK)
                UpdateData(response);
            else
                ResourceService.Update();
            IsBusy = false;
        }
    }
}
