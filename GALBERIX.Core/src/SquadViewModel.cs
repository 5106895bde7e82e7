/*
 * Drives the squad screen: it loads the team's players and the country list, sorts the players
 * into table rows and keeps one selected player whose upgrade, skill, contract and selling details
 * are worked out again whenever the selection changes. The paid actions (upgrade, heal, rename,
 * shirt number, origin, contract renewal, sale) share one order: check for a selected player,
 * confirm in a popup, spend resources through ResourceService, then call ISquadService. On success
 * they patch the selected player object and its table row in place and call RefreshSelectedPlayer
 * rather than reloading. Update has to run first, because it fills _players, the costs and the
 * transfer-market dictionary that these actions read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace GALBERIX.Core
{
    public class SquadViewModel : BaseViewModel
    {
        #region Private props

        private readonly ISquadService _squadService;
        private readonly INavigationService _navigationService;
        private readonly IPopupService _popupService;
        private readonly ICommonService _commonService;
        private List<ITableRow> _playerTableRows;
        private SquadPlayerData _selectedPlayer;
        private bool _isUpgradeEnabled;
        private int _upgradeCost;
        private decimal _upgradeStrength;
        private string _strengthIncrease;
        private string _upgradeDescription;
        /// <summary>
        /// These price defaults hold only until Update overwrites them with the costs from the
        /// squad response.
        /// </summary>
        private int _changeNameCost = 500;
        private int _changeOriginCost = 200;
        private int _changeShirtCost = 200;
        /// <summary>
        /// Multiplier from strength gain to upgrade cost. For example, a gain of 0.25 at 10000
        /// costs 2500.
        /// </summary>
        private int _upgradeCostFactor = 10000;
        private string _squadShirt;
        private List<SkillProgressData> _skills;
        /// <summary>
        /// Only ever incremented, in RefreshSelectedPlayer, so every in-place change to the
        /// selected player gives bindings a new value to react to.
        /// </summary>
        private int _needToRefresh;
        private List<SquadPlayerData> _players;
        private List<CountryData> _countries;
        /// <summary>
        /// Players this team has on the transfer market, keyed by player ID. Update replaces it as
        /// a whole, and SendPlayerToTransfermarket adds entries to it.
        /// </summary>
        private Dictionary<Guid, TransfermarketPlayerData> _mySellings = new Dictionary<Guid, TransfermarketPlayerData>();

        #region Selling

        private int _sendToAuctionCost;
        private bool _isOnAuction;
        private string _auctionDesription;
        private string _sellDescription;
        private double _auctionMinPrice;
        private double _auctionMaxPrice;
        private decimal _auctionPrice;
        private double _auctionMinHours;
        private double _auctionMaxHours;
        private decimal _auctionHours;
        private string _auctionEndDate;
        private string _bidTeamLogo;
        private string _bidTeamName;
        private decimal _currentBid;
        private string _transfermarketEndDate;
        private ICommand _sellCommand;
        private ICommand _sendToTransfermrketCommand;

        #endregion Selling

        #endregion Private props

        #region Public props

        public HeaderRow PlayersTableHeader
        {
            get { return PlayerHeaderRow.Default; }
        }

        public List<ITableRow> PlayerTableRows
        {
            get { return _playerTableRows; }
            set { Set(ref _playerTableRows, value); }
        }

        public SquadPlayerData SelectedPlayer
        {
            get { return _selectedPlayer; }
            set
            {
                // OnPlayerSelected runs on every set, including a set to null, so upgrade, skill
                // and sale fields always follow the current selection.
                Set(ref _selectedPlayer, value);
                OnPlayerSelected();
            }
        }

        public bool IsUpgradeEnabled
        {
            get { return _isUpgradeEnabled; }
            set { Set(ref _isUpgradeEnabled, value); }
        }

        public int UpgradeCost
        {
            get { return _upgradeCost; }
            set { Set(ref _upgradeCost, value); }
        }

        public decimal UpgradeStrength
        {
            get { return _upgradeStrength; }
            set
            {
                // Needs a non-null SelectedPlayer, because the gain is measured against its
                // current strength. Example: strength 3.40 and a slider value of 3.657 give 3.66,
                // a gain of 0.26, a cost of 2600 at factor 10000, the text "+0.26" and an enabled
                // upgrade.
                Set(ref _upgradeStrength, Math.Round(value, 2));
                var increase = Math.Round(_upgradeStrength - SelectedPlayer.Strength, 2);
                // The int cast truncates toward zero. A gain of zero or less gives a cost of zero
                // or less, which clears StrengthIncrease and disables the upgrade.
                UpgradeCost = (int)(increase * _upgradeCostFactor);
                StrengthIncrease = increase > 0 ? "+" + string.Format("{0:N2}", increase) : string.Empty;
                IsUpgradeEnabled = UpgradeCost > 0;
            }
        }

        public string StrengthIncrease
        {
            get { return _strengthIncrease; }
            set { Set(ref _strengthIncrease, value); }
        }

        public string UpgradeDescription
        {
            get { return _upgradeDescription; }
            set { Set(ref _upgradeDescription, value); }
        }

        public string SquadShirt
        {
            get { return _squadShirt; }
            set { Set(ref _squadShirt, value); }
        }

        public List<SkillProgressData> Skills
        {
            get { return _skills; }
            set { Set(ref _skills, value); }
        }

        public int NeedToRefresh
        {
            get { return _needToRefresh; }
            set { Set(ref _needToRefresh, value); }
        }

        public ICommand SelectedPlayerCommand { get; }
        public ICommand UpgradePlayerCommand { get; }
        public ICommand HealPlayerCommand { get; }
        public ICommand GoToTransferCommand { get; }
        public ICommand GoToScoutingCommand { get; }

        #endregion Public props

        /// <summary>
        /// Commands are built before the services are assigned, but none of them runs until the
        /// view invokes it, by which time every field is set.
        /// </summary>
        public SquadViewModel(ISquadService squadService, INavigationService navigationService,
            IPopupService popupService, ICommonService commonService)
        {
            SelectedPlayerCommand = new Command<SquadPlayerData>(SelectPlayer);
            UpgradePlayerCommand = new AsyncCommand(UpgradePlayer);
            HealPlayerCommand = new AsyncCommand(HealPlayer);
            GoToTransferCommand = new Command(NavigateToTransfer);
            GoToScoutingCommand = new Command(NavigateToScouting);

            _navigationService = navigationService;
            _squadService = squadService;
            _popupService = popupService;
            _commonService = commonService;

            // Registers the squad screen's context menu. Every entry except Training,
            // TrainingProgress and Statistics works on the selected player, and RenewAllContracts
            // works on all players.
            ShellViewModel.SetContextMenuImage(ScreenIdentifier.Squad, 0, "menu_player");
            ShellViewModel.AddContextMenuItem(ScreenIdentifier.Squad, 0, "ChangeName".Translate(), new AsyncCommand(ShowChangeNameForSelectedPlayerPopup));
            ShellViewModel.AddContextMenuItem(ScreenIdentifier.Squad, 0, "ShirtNo".Translate(), new AsyncCommand(ChangeShirt));
            ShellViewModel.AddContextMenuItem(ScreenIdentifier.Squad, 0, "ChangeOrigin".Translate(), new AsyncCommand(ShowChangeOriginPopup));
            ShellViewModel.AddContextMenuItem(ScreenIdentifier.Squad, 0, "Training".Translate(), new Command(OpenTraining));
            ShellViewModel.AddContextMenuItem(ScreenIdentifier.Squad, 0, "TrainingProgress".Translate(), new Command(OpenTrainingProgress));
            ShellViewModel.AddContextMenuItem(ScreenIdentifier.Squad, 0, "Statistics".Translate(), new Command(OpenPlayerStatistics));
            ShellViewModel.AddContextMenuItem(ScreenIdentifier.Squad, 0, "Contract".Translate(), new AsyncCommand(ShowRenewContractForSelectedPlayerPopup));
            ShellViewModel.AddContextMenuItem(ScreenIdentifier.Squad, 0, "RenewAllContracts".Translate(), new AsyncCommand(ShowRenewAllContractsPopup));
        }

        /// <summary>
        /// Heals the selected player for as many medipacks as its Injured value.
        /// </summary>
        private async Task HealPlayer()
        {
            if (SelectedPlayer == null)
                return;

            // Players who are not injured are skipped before any resource is spent.
            if (SelectedPlayer.Injured <= 0)
                return;

            if (!await ResourceService.SpentMedipacks(SelectedPlayer.Injured, string.Format("HealPlayerPopupHeadline".Translate(), SelectedPlayer.Name), string.Format("HealPlayerPopupText".Translate(), SelectedPlayer.Injured), Character.Coach))
                return;

            IsBusy = true;
            var response = await _squadService.HealPlayer(SelectedPlayer.ID);
            IsBusy = false;

            // On success the local object and its row are set to uninjured directly. Any other
            // status reloads the whole squad so the screen matches the server again.
            if (response.Status == ResponseStatus.OK)
            {
                SelectedPlayer.Injured = 0;
                UpdatePlayerTableRow(SelectedPlayer, row =>
                {
                    row.SetInjured(0);
                });

                RefreshSelectedPlayer();
            }
            else
            {
                await Update();
            }
        }

        private void NavigateToScouting()
        {
            _navigationService.NavigateTo(ScreenIdentifier.Scouting);
        }

        private void NavigateToTransfer()
        {
            _navigationService.NavigateTo(ScreenIdentifier.Transfermarket);
        }

        /// <summary>
        /// Works out the upgrade state for the new selection. A non-empty UpgradeDescription marks
        /// the player as blocked from upgrading, which UpgradePlayer checks first.
        /// </summary>
        private void OnPlayerSelected()
        {
            if (SelectedPlayer != null)
            {
                Title = SelectedPlayer.Name;
                if (SelectedPlayer.IsUpgraded)
                    UpgradeDescription = SelectedPlayer.Age < Settings.OldPlayerAge ? "PlayerAlreadyUpgraded".Translate() : "PlayerAlreadyUpgradedOld".Translate();
                else if (SelectedPlayer.IsForSale)
                    UpgradeDescription = "PlayerOnTransferMarket".Translate();
                else
                    UpgradeDescription = string.Empty;

                // Resetting the strength target to the current value makes the gain zero, so the
                // cost becomes 0 and upgrading is disabled until the slider moves.
                UpgradeStrength = SelectedPlayer.Strength;
                Skills = SelectedPlayer.GetSkillDetails();
            }

            // Called outside the null check, but it returns at once when no player is selected.
            UpdateSellStuffForPlayer();
        }

        private void RefreshSelectedPlayer()
        {
            // The selected object was changed in place, so its change notice is raised by hand
            // before the dependent fields are worked out again.
            OnPropertyChanged(nameof(SelectedPlayer));
            OnPlayerSelected();
            NeedToRefresh++;
        }

        private async Task UpgradePlayer()
        {
            // Blocked players, whether already upgraded or on the transfer market, only get the
            // reason shown.
            if (!string.IsNullOrEmpty(UpgradeDescription))
            {
                await _popupService.ShowOkMessageAsync("PlayerUpgradeTitle".Translate(), UpgradeDescription, Character.Coach);
                return;
            }

            // Rounds the target again, which also works out UpgradeCost and StrengthIncrease once
            // more through the setter before they go into the spend prompt and the request.
            UpgradeStrength = Math.Round(UpgradeStrength, 2);

            if (!await ResourceService.SpentGTStars(UpgradeCost, "PlayerUpgradeTitle".Translate(), string.Format("PlayerUpgradeQuestion".Translate(), SelectedPlayer.Name, UpgradeStrength, StrengthIncrease, UpgradeCost, SelectedPlayer.Salary), Character.Coach))
                return;

            IsBusy = true;
            var result = await _squadService.UpgradePlayer(SelectedPlayer.ID, UpgradeStrength, UpgradeCost);
            // NeedToRefresh reloads the squad first. Because that status is not OK, the method
            // then also takes the early return below.
            if (result.Status == ResponseStatus.NeedToRefresh)
                await Update();

            IsBusy = false;

            if (result.Status != ResponseStatus.OK || result.Player == null)
            {
                await ResourceService.UpdateAsync(); //even if we could not upgrade player
                return;
            }

            // The server's player is copied into the existing instance rather than swapped in, so
            // _players, the table row (found by reference) and SelectedPlayer keep pointing at the
            // same object.
            result.Player.CopyPropertiesTo(SelectedPlayer);
            UpdatePlayerTableRow(SelectedPlayer, row =>
            {
                row.SetStrength(SelectedPlayer.Strength);
            });

            RefreshSelectedPlayer();
        }

        /// <summary>
        /// Reloads players, costs, countries and transfer-market listings, then rebuilds the table
        /// rows.
        /// </summary>
        public override async Task Update()
        {
            Title = "Squad".Translate();
            IsBusy = true;

            var response = await _squadService.GetPlayers();

            // Countries are fetched and stored whatever status the player request returned. A null
            // response leaves _countries null.
            var countriesResponse = await _commonService.GetCountries();
            _countries = countriesResponse?.Countries;

            if (response.Status == ResponseStatus.OK)
            {
                // An empty squad clears the rows and returns before any costs or shirt are read.
                if (response.Players == null || response.Players.Count == 0)
                {
                    PlayerTableRows = null;
                    IsBusy = false;
                    return;
                }

                SquadShirt = response.HomeShirt;
                _changeNameCost = response.CostRename;
                _changeOriginCost = response.CostOrigin;
                _changeShirtCost = response.CostShirt;
                _upgradeCostFactor = response.CostUpgrade;

                // Groups players by position order, with the strongest first inside each position.
                _players = response.Players
                                    .OrderBy(x => x.GetPositionOrder())
                                    .ThenByDescending(x => x.Strength)
                                    .ToList();

                UpdateSellStuff(response);
                // Selects the first player only when nothing is selected yet. Otherwise the old
                // selection is found again by ID, since the reload brings new player objects.
                UpdatePlayers(SelectedPlayer == null);
            }

            IsBusy = false;
        }

        /// <summary>
        /// Rebuilds every table row from _players and sets SelectedPlayer to either the first
        /// player passed in or the one whose ID matches the previous selection.
        /// </summary>
        private void UpdatePlayers(bool selectFirstOne)
        {
            // Guid.Empty is used when the first player is to be picked, so the ID-match branch has
            // nothing to compare against in that case.
            var selectedPlayerId = SelectedPlayer == null | selectFirstOne ? Guid.Empty : SelectedPlayer.ID;

            PlayerTableRows = PlayerRow.GetPlayersTableRows(_players, (row, player) =>
            {
                player.ShirtName = SquadShirt;

                if (selectFirstOne)
                {
                    SelectedPlayer = player;
                    // Cleared after first use so that only the first player given to the callback
                    // becomes selected.
                    selectFirstOne = false;
                }
                else if (player.ID == selectedPlayerId)
                {
                    SelectedPlayer = player;
                }

                row.Command = SelectedPlayerCommand;
                row.CommandParameter = player;
                row.AutoSelect = true;
                // Compared by reference, so each row is marked against whatever SelectedPlayer
                // holds at the moment that row is built.
                row.IsSelected = player == SelectedPlayer;
                // Players without a contract get the warning background.
                row.Background = player.HasContract ? TableRowBackground.Default : TableRowBackground.Warning;
            }, SquadShirt, true, true);
        }

        /// <summary>
        /// Runs when a row is tapped. It selects the player and moves the IsSelected flag to the
        /// matching row.
        /// </summary>
        private void SelectPlayer(SquadPlayerData player)
        {
            SelectedPlayer = player;

            foreach (var tableRow in PlayerTableRows)
            {
                var row = tableRow as PlayerRow;
                // Rows that are not PlayerRow instances, such as header rows, are skipped.
                if (row != null)
                    row.IsSelected = player == row.Player;
            }

            // The list reference has not changed, so the change notice is raised by hand so the
            // view redraws the selection flags.
            OnPropertyChanged(nameof(PlayerTableRows));
        }

        private void OpenTraining()
        {
            _navigationService.NavigateTo(ScreenIdentifier.Training, 3);
        }

        private void OpenTrainingProgress()
        {
            // The player is handed to the resolved view model before navigating, so that screen
            // opens on the current selection.
            var vm = ComponentFactory.Resolve<TrainingProgressViewModel>();
            vm.SelectedPlayer = SelectedPlayer;
            _navigationService.NavigateTo(ScreenIdentifier.Squad_TrainingProgress);
        }

        private void OpenPlayerStatistics()
        {
            var vm = ComponentFactory.Resolve<PlayerStatisticsViewModel>();
            vm.SelectedPlayer = SelectedPlayer;
            _navigationService.NavigateTo(ScreenIdentifier.Squad_Statistics);
        }

        private async Task ShowChangeNameForSelectedPlayerPopup()
        {
            if (SelectedPlayer == null)
                return;

            EntryPopupViewModel poupVM = new EntryPopupViewModel
            {
                Title = "ChangePlayerName".Translate(),
                ConfirmButtonTitle = "Change".Translate(),
                Message = string.Format("ChangePlayerNamePopupText".Translate(), SelectedPlayer.Name),
                IsButtonPremium = true,
                PriceValue = _changeNameCost
            };

            // Anything other than Done, for example a cancel, leaves before any stars are spent.
            if (await _popupService.ShowPopupAsync(poupVM) != PopupResult.Done)
                return;

            if (!await ResourceService.SpentGTStars(_changeNameCost, "ChangePlayerName".Translate(), string.Format("ChangeNameQuestion".Translate(), SelectedPlayer.Name, poupVM.EnteredText.Trim(), _changeNameCost), Character.Coach))
                return;

            var response = await _squadService.RenamePlayer(SelectedPlayer.ID, poupVM.EnteredText.Trim());
            // The name is taken from response.Text rather than the typed text, so whatever form
            // the server returns is what the screen shows.
            if (response.Status == ResponseStatus.OK && string.IsNullOrEmpty(response.ErrorMessage))
            {
                SelectedPlayer.Name = response.Text;
                Title = SelectedPlayer.Name;

                UpdatePlayerTableRow(SelectedPlayer, row =>
                {
                    row.SetName(SelectedPlayer.Name);
                });

                RefreshSelectedPlayer();
            }
        }

        /// <summary>
        /// Finds the row holding this exact player object and applies the change to it. If no row
        /// matches, nothing happens and no change notice is raised.
        /// </summary>
        private void UpdatePlayerTableRow(SquadPlayerData player, Action<PlayerRow> updateAction)
        {
            var row = PlayerTableRows.OfType<PlayerRow>().FirstOrDefault(x => x.Player == player);

            if (row != null)
            {
                updateAction?.Invoke(row);
                OnPropertyChanged(nameof(PlayerTableRows));
            }
        }

        private Task ShowRenewContractForSelectedPlayerPopup()
        {
            // With no selection it returns a task that is already complete, so the async menu
            // command simply ends.
            if (SelectedPlayer == null)
                return Task.FromResult(false);

            return RenewContracts(SelectedPlayer);
        }

        private Task ShowRenewAllContractsPopup()
        {
            // A null player means all players. RenewContracts then sends Guid.Empty as the ID.
            return RenewContracts(null);
        }

        /// <summary>
        /// Asks for renewal costs, lets the user choose between premium and budget payment, spends
        /// that amount, extends the contracts, and then updates the matching rows in place.
        /// </summary>
        private async Task RenewContracts(SquadPlayerData player)
        {
            IsBusy = true;

            var playerId = player?.ID ?? Guid.Empty;
            var response = await _squadService.GetContractRenewalCost(playerId);

            IsBusy = false;

            if (response.Status != ResponseStatus.OK)
                return;

            // Nothing to renew: the server's Resolution text is shown if there is one, and the
            // method returns.
            if (response.Contracts == null || !response.Contracts.Any())
            {
                if (!string.IsNullOrEmpty(response.Resolution))
                    await _popupService.ShowOkMessageAsync("ContractRenewTitle".Translate(), response.Resolution, "Ok".Translate(), Character.Anna);

                return;
            }

            decimal salary = default(decimal);
            int premiumPriceValue, priceValue;
            string message;

            // A single contract shows its player, end date and salary, and its salary is passed on
            // to ExtendPlayerContract. With several contracts the salary stays 0.
            if (response.Contracts.Count == 1)
            {
                var contract = response.Contracts.FirstOrDefault();
                var endDate = contract.EndDate.ParseToDate();
                premiumPriceValue = contract.PremiumCost;
                priceValue = contract.BudgetCost;
                salary = contract.Salary;

                message = string.Format("ContractRenewText".Translate(), contract.PlayerName, endDate.ToGTDateTimeString(), contract.Salary.ToString("N0"));
            }
            else
            {
                // Several contracts are priced as sums. For example, premium costs 5 and 7 with
                // budget costs 1000 and 1500 come to 12 and 2500.
                premiumPriceValue = response.Contracts.Sum(x => x.PremiumCost);
                priceValue = response.Contracts.Sum(x => x.BudgetCost);

                message = string.Format("RenewContractsQuestion".Translate(), response.Contracts.Count);
            }

            var popupVm = new ContractPopupViewModel()
            {
                Title = "ContractRenewTitle".Translate(),
                Message = message,
                ExtendContractButtonTitle = "ContractRenewButton".Translate(),
                PremiumPriceValue = premiumPriceValue,
                PriceValue = priceValue
            };

            var result = await _popupService.ShowPopupAsync(popupVm);

            if (result == PopupResult.Closed || result == PopupResult.Canceled)
                return;

            // Done means the premium choice. Any other result that is not Closed or Canceled pays
            // the budget price.
            var premium = result == PopupResult.Done;

            if (!await ResourceService.Spent(premium ? premiumPriceValue : priceValue, premium, null, null, Character.Coach))
                return;

            var result2 = await _squadService.ExtendPlayerContract(playerId, premium, salary);
            if (result2.Status == ResponseStatus.OK && result2.Contracts != null && result2.Contracts.Any())
            {
                // Rows are keyed by player ID, so IDs must be unique, as ToDictionary throws on
                // duplicates. Renewed contracts for players without a row are skipped.
                var playerRows = PlayerTableRows.OfType<PlayerRow>().ToDictionary(x => x.Player.ID);
                foreach (var item in result2.Contracts)
                {
                    if (playerRows.TryGetValue(item.PlayerID, out PlayerRow playerRow))
                    {
                        playerRow.Player.EndDate = item.EndDate;
                        playerRow.Player.Salary = item.Salary;
                        playerRow.Player.MarketValue = item.MarketValue;
                        playerRow.UpdateBackground();
                    }
                }

                OnPropertyChanged(nameof(PlayerTableRows));
                RefreshSelectedPlayer();
            }
        }

        private async Task ShowFireSelectedPlayerPopup()
        {
            if (SelectedPlayer == null)
                return;

            var popupVm = new DialogPopupViewModel()
            {
                Title = "FirePlayer".Translate(),
                Message = $"Are you sure you want to fire the player {SelectedPlayer.Name} from your team? You may only fire one player within a 3-hour period!",
                Character = Character.Coach
            };

            await _popupService.ShowPopupAsync(popupVm);
        }

        private async Task ShowChangeOriginPopup()
        {
            if (SelectedPlayer == null)
                return;

            var popupVM = new ChangeOriginPopupViewModel
            {
                PriceValue = _changeOriginCost,
                Countries = _countries,
                Message = string.Format("ChangeOriginPopupText".Translate(), SelectedPlayer.Name)
            };

            if (await _popupService.ShowPopupAsync(popupVM) != PopupResult.Done)
                return;

            if (!await ResourceService.SpentGTStars(_changeOriginCost, "ChangeOrigin".Translate(), string.Format("ChangeOriginQuestion".Translate(), SelectedPlayer.Name, popupVM.SelectedOrigin.Name, _changeOriginCost), Character.Coach))
                return;

            var response = await _squadService.ChangeOrigin(SelectedPlayer.ID, popupVM.SelectedOrigin.Id);
            if (response.Status == ResponseStatus.OK)
            {
                // Country takes the short code and Origin the full name. The row only shows the
                // code.
                SelectedPlayer.Country = popupVM.SelectedOrigin.Short;
                SelectedPlayer.Origin = popupVM.SelectedOrigin.Name;

                UpdatePlayerTableRow(SelectedPlayer, row =>
                {
                    row.SetCountry(SelectedPlayer.Country);
                });

                RefreshSelectedPlayer();
            }
        }

        private async Task ChangeShirt()
        {
            if (SelectedPlayer == null)
                return;

            var shirtNumberPopup = new ChangeShirtPopupViewModel(SelectedPlayer.Name)
            {
                PriceValue = _changeShirtCost,
                Shirt = SquadShirt
            };

            // The popup carries the chosen number, which is then used for the prompt, the request
            // and the local update.
            if (await _popupService.ShowPopupAsync(shirtNumberPopup) != PopupResult.Done)
                return;

            if (!await ResourceService.SpentGTStars(_changeShirtCost, "ShirtNo".Translate(), string.Format("ChangeShirtNrQuestion".Translate(), SelectedPlayer.Name, shirtNumberPopup.SelectedNumber, _changeShirtCost), Character.Coach))
                return;

            var response = await _squadService.ChangeShirt(SelectedPlayer.ID, shirtNumberPopup.SelectedNumber);
            if (response.Status == ResponseStatus.OK)
            {
                SelectedPlayer.Shirt = shirtNumberPopup.SelectedNumber;

                UpdatePlayerTableRow(SelectedPlayer, row =>
                {
                    row.SetShirtNumber(shirtNumberPopup.SelectedNumber);
                });

                RefreshSelectedPlayer();
            }
        }

        #region Selling

        public int SendToAuctionCost
        {
            get { return _sendToAuctionCost; }
            set { Set(ref _sendToAuctionCost, value); }
        }

        public bool IsOnAuction
        {
            get { return _isOnAuction; }
            set { Set(ref _isOnAuction, value); }
        }

        public string AuctionDesription
        {
            get { return _auctionDesription; }
            set { Set(ref _auctionDesription, value); }
        }

        public string SellDescription
        {
            get { return _sellDescription; }
            set { Set(ref _sellDescription, value); }
        }

        public double AuctionMinPrice
        {
            get { return _auctionMinPrice; }
            set { Set(ref _auctionMinPrice, value); }
        }

        public double AuctionMaxPrice
        {
            get { return _auctionMaxPrice; }
            set { Set(ref _auctionMaxPrice, value); }
        }

        public decimal AuctionPrice
        {
            get { return _auctionPrice; }
            set { Set(ref _auctionPrice, value); }
        }

        public double AuctionMinHours
        {
            get { return _auctionMinHours; }
            set { Set(ref _auctionMinHours, value); }
        }

        public double AuctionMaxHours
        {
            get { return _auctionMaxHours; }
            set { Set(ref _auctionMaxHours, value); }
        }

        /// <summary>
        /// Each set works out the end date from the local time at that moment. For example, 24
        /// hours set now shows an end date one day from now.
        /// </summary>
        public decimal AuctionHours
        {
            get { return _auctionHours; }
            set
            {
                Set(ref _auctionHours, value);
                AuctionEndDate = DateTime.Now.AddHours((double)_auctionHours).ToGTDateTimeString();
            }
        }

        public string AuctionEndDate
        {
            get { return _auctionEndDate; }
            set { Set(ref _auctionEndDate, value); }
        }

        public string BidTeamLogo
        {
            get { return _bidTeamLogo; }
            set { Set(ref _bidTeamLogo, value); }
        }

        public string BidTeamName
        {
            get { return _bidTeamName; }
            set { Set(ref _bidTeamName, value); }
        }

        public decimal CurrentBid
        {
            get { return _currentBid; }
            set { Set(ref _currentBid, value); }
        }

        public string TransfermarketEndDate
        {
            get { return _transfermarketEndDate; }
            set { Set(ref _transfermarketEndDate, value); }
        }

        public ICommand SellCommand
        {
            // Created on first access and cached, so the same command instance is returned each
            // time.
            get { return _sellCommand ?? (_sellCommand = new AsyncCommand(SellPlayerToBank)); }
        }

        public ICommand SendToTransfermarketCommand
        {
            get { return _sendToTransfermrketCommand ?? (_sendToTransfermrketCommand = new AsyncCommand(SendPlayerToTransfermarket)); }
        }

        private async Task SendPlayerToTransfermarket()
        {
            if (SelectedPlayer == null)
                return;

            if (!await _popupService.ShowYesNoMessageAsync("SellPlayerOnTransfermarketTitle".Translate(), string.Format("SellPlayerOnTransfermarketQuestion".Translate(), SelectedPlayer.Name, AuctionPrice), Character.Coach))
                return;

            // The market fee is truncated to an int before it is spent.
            if (!await ResourceService.SpentMoney((int)SelectedPlayer.TransfermarketFee))
                return;

            IsBusy = true;
            // The listing length is truncated, so 12.7 hours are sent as 12.
            var response = await _squadService.SendToTransfermarket(SelectedPlayer.ID, (int)AuctionHours, AuctionPrice);
            if (response.Status != ResponseStatus.OK)
            {
                IsBusy = false;
                return;
            }

            SelectedPlayer.IsForSale = true;
            // Recording the listing makes UpdateSellStuffForPlayer show the player's auction state
            // instead of the offer setup.
            _mySellings[SelectedPlayer.ID] = response.Player;

            UpdatePlayerTableRow(SelectedPlayer, row =>
            {
                row.SetSellStatus(true);
            });

            UpdateSellStuffForPlayer();
            IsBusy = false;
        }

        /// <summary>
        /// Sells the selected player directly for its SellPrice, then selects a neighbouring player
        /// and rebuilds the table.
        /// </summary>
        private async Task SellPlayerToBank()
        {
            if (SelectedPlayer == null)
                return;

            if (!await _popupService.ShowYesNoMessageAsync("SellPlayerTitle".Translate(), string.Format("SellPlayerQuestion".Translate(), SelectedPlayer.Name, SelectedPlayer.SellPrice), Character.Coach))
                return;

            IsBusy = true;
            var response = await _squadService.SellPlayer(SelectedPlayer.ID);
            if (response.Status != ResponseStatus.OK)
            {
                IsBusy = false;
                return;
            }

            ResourceService.Update();

            // Selects the player just above the one sold. If the player sold is at index 3, the
            // player at index 2 is selected next. At index 0 it picks the player that moves up to
            // index 0, and the selection becomes null only when no players remain.
            var idx = Math.Max(0, _players.IndexOf(SelectedPlayer) - 1);
            _players.Remove(SelectedPlayer);

            if (idx < _players.Count)
            {
                SelectedPlayer = _players[idx];
            }
            else
            {
                SelectedPlayer = null;
            }

            // Rebuilds the rows without the sold player and keeps the new selection by ID.
            UpdatePlayers(false);
            IsBusy = false;
        }

        /// <summary>
        /// Replaces the whole listing map from the squad response, keyed by player ID.
        /// </summary>
        private void UpdateSellStuff(SquadResponse squad)
        {
            _mySellings = squad.PlayersOnTransfermarket.ToDictionary(x => x.ID);
            AuctionMinHours = squad.TransfermarketMinHours;
        }

        /// <summary>
        /// Fills the sale panel for the selected player: the bid state if the player is already
        /// listed, or else the fee, the price range and the duration range for a new listing.
        /// </summary>
        private void UpdateSellStuffForPlayer()
        {
            if (SelectedPlayer == null)
                return;

            if (_mySellings.TryGetValue(SelectedPlayer.ID, out TransfermarketPlayerData item))
            {
                IsOnAuction = true;
                // When no team has bid yet, a translated placeholder is shown in place of the team
                // name.
                BidTeamName = string.IsNullOrEmpty(item.BidTeamName) ? "NoBidsText".Translate() : item.BidTeamName;
                BidTeamLogo = item.BidTeamLogo;
                CurrentBid = item.Bid;
                TransfermarketEndDate = item.EndDateValue.ToGTDateTimeString();
            }
            else
            {
                IsOnAuction = false;
                SendToAuctionCost = (int)SelectedPlayer.TransfermarketFee;
                AuctionDesription = string.Format("SellPlayerOnTransfermarket".Translate(), SelectedPlayer.Name);
                SellDescription = string.Format("SellPlayerText".Translate(), SelectedPlayer.Name, SelectedPlayer.SellPrice);
                AuctionMinPrice = (double)SelectedPlayer.TransfermarketMinOffer;
                AuctionMaxPrice = (double)SelectedPlayer.TransfermarketMaxOffer;
                // The price starts at the highest allowed offer and the duration at the longest
                // allowed. Setting AuctionHours also fills in AuctionEndDate.
                AuctionPrice = (decimal)AuctionMaxPrice;
                AuctionMaxHours = SelectedPlayer.TransfermarketMaxHours;
                AuctionHours = (decimal)AuctionMaxHours;
            }
        }

        #endregion Selling
    }
}
