/*
 * Drives a scouting screen: it loads scouted players from the scouting service, shows them as
 * table rows, and lets the user order normal or position-specific scouting, pay to shorten the
 * premium wait, recruit a player or open a player's details. Successful responses from GetPlayers,
 * Recruit and Instruct pass through UpdateData, which stores the players, costs and next allowed
 * scouting dates, then points the inherited countdown at the earliest pending date. On each tick
 * OnTimerRefresh refreshes the remaining-time texts and enabled flags, and when the countdown
 * finishes it calls Update, so the screen reloads itself whenever a player's timer or a cooldown
 * expires.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace GALBERIX.Core
{
    public class ScoutingViewModel : TimerViewModel
    {
        private List<ComboBoxItem> _positions;

        public List<ComboBoxItem> Positions
        {
            get { return _positions; }
            set { Set(ref _positions, value); }
        }

        private int _selectedPositionIndex;

        public int SelectedPositionIndex
        {
            get { return _selectedPositionIndex; }
            set { Set(ref _selectedPositionIndex, value); }
        }

        private string _timeToInstruct;

        public string TimeToInstruct
        {
            get { return _timeToInstruct; }
            set { Set(ref _timeToInstruct, value); }
        }

        private string _timeToPremiumInstruct;

        public string TimeToPremiumInstruct
        {
            get { return _timeToPremiumInstruct; }
            set { Set(ref _timeToPremiumInstruct, value); }
        }

        private List<ITableRow> _scoutedPlayers;

        public List<ITableRow> ScoutedPlayers
        {
            get { return _scoutedPlayers; }
            set { Set(ref _scoutedPlayers, value); }
        }

        private int _instructCost;

        public int InstructCost
        {
            get { return _instructCost; }
            set { Set(ref _instructCost, value); }
        }

        private int _premiumInstructCost;

        public int PremiumInstructCost
        {
            get { return _premiumInstructCost; }
            set
            {
                Set(ref _premiumInstructCost, value);
            }
        }

        private int _speedupCost;

        public int SpeedupCost
        {
            get { return _speedupCost; }
            set { Set(ref _speedupCost, value); }
        }

        private readonly IScoutingService _scoutingService;

        /// <summary>
        /// The field defaults to DateTime.MinValue, so premium scouting counts as enabled until a
        /// later date is loaded; Speedup relies on this by resetting the field to MinValue.
        /// </summary>
        public bool IsPremiumInstructEnabled => _nextPremiumScoutDate < DateTime.UtcNow;
        public bool IsInstructEnabled => InstructEnabled();

        private DateTime _nextScoutDate;
        private DateTime _nextPremiumScoutDate;
        private List<SquadPlayerData> _playersData;
        private readonly INavigationService _navigationService;

        public (int current, int max) InstructHours =>
            (12, 3);
        public AsyncCommand<Guid> RecruitCommand { get; }
        public AsyncCommand InstructCommand { get; }
        public ICommand PremiumInstructCommand { get; }
        public ICommand SpeedupCommand { get; }
        public ICommand SelectCommand { get; }

        /// <summary>
        /// Only InstructCommand gets a can-execute predicate, so it greys out during the normal
        /// cooldown; premium availability is exposed only through IsPremiumInstructEnabled.
        /// </summary>
        public ScoutingViewModel(IScoutingService scoutingService, INavigationService navigationService)
        {
            _navigationService = navigationService;
            _scoutingService = scoutingService;
            InstructCommand = new AsyncCommand(Instruct, InstructEnabled);
            PremiumInstructCommand = new AsyncCommand(InstructPremium);
            SpeedupCommand = new AsyncCommand(Speedup);
            RecruitCommand = new AsyncCommand<Guid>(Recruit);
            SelectCommand = new Command<SquadPlayerData>(Select);
            // Entry order defines the position indices: SelectedPositionIndex picks the label for
            // the premium question and is sent as the position in Instruct.
            PositionsList = new List<ComboBoxItem>
            {
                new ComboBoxItem{Text = "Keeper".Translate()},
                new ComboBoxItem{Text = "Defender".Translate()},
                new ComboBoxItem{Text = "Midfielder".Translate()},
                new ComboBoxItem{Text = "Striker".Translate()},
            };
        }

        /// <summary>
        /// Sets Player on the ScoutingDetailsViewModel that ComponentFactory resolves before
        /// navigating, so the details screen opens on this player.
        /// </summary>
        private void Select(SquadPlayerData player)
        {
            ComponentFactory.Resolve<ScoutingDetailsViewModel>().Player = player;
            _navigationService.NavigateTo(ScreenIdentifier.Scouting_Details);
        }

        /// <summary>
        /// Only an OK status updates the data, and other statuses leave the screen unchanged.
        /// Exceptions go to analytics instead of being rethrown, and the finally block always
        /// clears IsBusy.
        /// </summary>
        private async Task Recruit(Guid playerId)
        {
            IsBusy = true;
            try
            {
                var response = await _scoutingService.Recruit(playerId);
                if (response.Status == ResponseStatus.OK)
                {
                    UpdateData(response);
                }
            }
            catch (Exception e)
            {
                AppAnalytics.Instance.TrackError(e);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Unlike Recruit, this method lets exceptions from GetPlayers reach the caller.
        /// </summary>
        public override async Task Update()
        {
            Title = "Scouting".Translate();
            UpdateData(await _scoutingService.GetPlayers());
        }

        private void UpdateData(ScoutingResponse result)
        {
            // A null list becomes empty so the later Select and Where calls do not throw.
            _playersData = result.Players ?? new List<SquadPlayerData>();
            UpdateScoutedPlayers();
            InstructCost = result.ScoutingCost;
            PremiumInstructCost = result.PremiumScoutingCost;
            SpeedupCost = result.SpeedupCost;
            _nextScoutDate = result.NextScoutingDate.ParseToDate();
            _nextPremiumScoutDate = result.NextPremiumScoutingDate.ParseToDate();
            // Runs last because it reads both parsed dates and the new player list.
            SetupTimer();
        }

        private void UpdateScoutedPlayers()
        {
            // Clicking a row sends the whole player to SelectCommand, while the row's button sends
            // only the ID to RecruitCommand. A talent of 9 is highlighted as positive; a talent of
            // 8 stays default.
            ScoutedPlayers = _playersData.Select(p =>
                new TableRow(
                    new AvatarCell(p.Country, p.Head),
                    new TextTimerCell(p.Name, p.EndDateValue),
                    new TextCell(p.Age.ToString()),
                    new TextCell(p.Talent.ToString(), color: p.Talent > 8 ? TableCellColor.Positive : TableCellColor.Default),
                    new TextCell(p.GetShortPositionName(), color: TableCellColor.Accent),
                    new StrengthCell(p.Strength),
                    new ButtonCell("Recruit".Translate(), command: RecruitCommand, commandParameter: p.ID)
                )
                { Command = SelectCommand, CommandParameter = p }).ToList<ITableRow>();
        }

        /// <summary>
        /// A new header is built on every read, and its seven cells match the seven cells of each
        /// row in order.
        /// </summary>
        public HeaderRow PlayersListHeader => new HeaderRow(new[]
        {
            new HeaderCell(CellType.Avatar, 100),
            new HeaderCell("Name".Translate(), 250, TableCellAlignment.Left, CellType.TextTimer),
            new HeaderCell("Age".Translate(), 100),
            new HeaderCell("Talent".Translate(), 100),
            new HeaderCell("Position".Translate(),140),
            new HeaderCell("Strength".Translate(),220,cellType: CellType.Strength),
            new HeaderCell("Action".Translate(), 200,cellType: CellType.Button)
        });
        public string NoPlayersMessage => "NeverScoutedText".Translate();

        /// <summary>
        /// Collects only future dates (player end times and both scouting dates) and counts down to
        /// the earliest. Example: a player ending in 5 minutes and normal scouting due in 2 hours
        /// give a 5-minute countdown. With no future date, MinValue is passed.
        /// </summary>
        private void SetupTimer()
        {
            var dates = _playersData.Where(x => x.EndDateValue > DateTime.UtcNow).Select(x => x.EndDateValue).ToList();
            if (_nextScoutDate > DateTime.UtcNow)
                dates.Add(_nextScoutDate);
            if (_nextPremiumScoutDate > DateTime.UtcNow)
                dates.Add(_nextPremiumScoutDate);
            if (dates.Any())
                SetEndDate(dates.Min());
            else
                SetEndDate(System.DateTime.MinValue);
        }

        protected override void OnTimerRefresh(TimeSpan timeLeft, bool isFininshed)
        {
            base.OnTimerRefresh(timeLeft, isFininshed);
            var now = DateTime.UtcNow;
            // Texts update only while their date is still ahead, so after expiry they keep their
            // last value.
            if (_nextScoutDate > now)
                TimeToInstruct = (_nextScoutDate - now).ToLocalizedString();
            if (_nextPremiumScoutDate > now)
            {
                TimeToPremiumInstruct = (_nextPremiumScoutDate - now).ToLocalizedString();
            }

            // The enabled state depends only on the clock, so it must be re-signalled on every
            // tick or the button stays in its old state.
            InstructCommand.RaiseCanExecuteChanged();
            OnPropertyChanged(nameof(IsInstructEnabled));
            OnPropertyChanged(nameof(IsPremiumInstructEnabled));
            // The reload resets the timer through UpdateData, which drops dates that have now
            // passed.
            if (isFininshed)
                Update().FireAndForgetSafeAsync();
        }

        private bool InstructEnabled() =>
            _nextScoutDate < DateTime.UtcNow;

        private async Task Instruct()
        {
            await InstructInternal(false);
        }

        private async Task InstructPremium()
        {
            await InstructInternal(true);
        }

        private async Task InstructInternal(bool isPremium)
        {
            // Normal scouting sends -1 as the position, and premium scouting sends the selected
            // index.
            int position = isPremium ? SelectedPositionIndex : -1;
            int cost = isPremium ? PremiumInstructCost : InstructCost;
            // Indexes PositionsList directly, so for premium scouting SelectedPositionIndex must
            // be between 0 and 3.
            var premiumQuestion = isPremium
                ? string.Format("InstructSpecialScoutQuestion".Translate(),
                    PositionsList[SelectedPositionIndex].Text, PremiumInstructCost)
                : string.Empty;
            var spent = await ResourceService.Spent(cost, isPremium, isPremium ? "InstructSpecialScout".Translate() : string.Empty, premiumQuestion, Character.Scout);

            // When the spend is refused, the method returns before any server call and before
            // IsBusy is set.
            if (!spent)
                return;
            IsBusy = true;
            // IDs are captured before the call so the new player can be found later as the one
            // whose ID is not in this list.
            var ids = _playersData.Select(x => x.ID).ToList();
            var response = await _scoutingService.Instruct(position, cost);
            // On NeedToRefresh, resources and players are reloaded instead of applying the
            // response.
            if (response.Status == ResponseStatus.NeedToRefresh)
            {
                ResourceService.Update();
                await Update();
                IsBusy = false;
                return;
            }
            else if (response.Status == ResponseStatus.OK)
            {
                UpdateData(response);
                _navigationService.NavigateTo(ScreenIdentifier.Scouting, 1);
                // Takes the first player whose ID was not present before. If there is none, the
                // user stays on the scouting screen.
                var newPlayerData = _playersData.FirstOrDefault(x => !ids.Contains(x.ID));
                if (newPlayerData != null)
                {
                    IsBusy = false;
                    ComponentFactory.Resolve<ScoutingDetailsViewModel>().Player = newPlayerData;
                    NavigationService.NavigateTo(ScreenIdentifier.Scouting_Details);
                }
            }
            else
            {
                // On any other status, only resources are refreshed and the player data is kept.
                ResourceService.Update();
            }

            IsBusy = false;
        }

        private async Task Speedup()
        {
            // Uses SpeedupCost as loaded by the last UpdateData, both in the question and in the
            // amount sent to the server.
            var spent = await ResourceService.SpentGTStars(SpeedupCost, "SpeedupSpecialScout".Translate(), string.Format("SpeedupSpecialScoutQuestion".Translate(), SpeedupCost), Character.Scout);

            if (!spent)
                return;
            IsBusy = true;
            var result = await _scoutingService.Speedup(SpeedupCost);
            // Unlike InstructInternal, NeedToRefresh here reloads players without calling
            // ResourceService.Update, and other non-OK statuses change nothing.
            if (result.Status == ResponseStatus.NeedToRefresh)
            {
                await Update();
                IsBusy = false;
                return;
            }
            else if (result.Status == ResponseStatus.OK)
            {
                // MinValue makes premium scouting available at once without waiting for a reload.
                _nextPremiumScoutDate = DateTime.MinValue;
                SetupTimer();
                // Passing finished as true forces the tick logic to update flags and then reload
                // from the server.
                OnTimerRefresh(TimeSpan.Zero, true);
            }

            IsBusy = false;
        }

        public List<ComboBoxItem> PositionsList { get; }
    }
}
