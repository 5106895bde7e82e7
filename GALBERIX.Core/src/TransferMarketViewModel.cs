/*
 * Drives the transfer market screen: the position choice and filter sliders build a
 * TransfermarketInfo for the service, and each OK answer fills up to three row lists whose rows
 * open the auction they show. Until the first successful search, Update only calls GetFavorites;
 * after it, Update repeats the search with the current filters, first waiting for a balance
 * refresh when the budget limit is on. A successful Search records its filters in LoadedSettings
 * and switches to the result tab, and Reset puts all eight slider values back to their bounds and
 * clears LoadedSettings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace GALBERIX.Core
{
    /// <summary>
    /// The transfer market: the search result (tab 0), the quick search with its sliders (tab 1), the
    /// bids and favourites (tab 2) and the own auctions (tab 3). A row opens its auction.
    /// </summary>
    public class TransferMarketViewModel : BaseViewModel
    {
        #region Private props

        /// <summary>
        /// Slider bounds; a strength or skill maximum of 101 or more means no upper limit, and
        /// GetSearchInfo sends 0 for it.
        /// </summary>
        public const int AgeMin = 16, AgeMax = 34, StrengthMin = 1, StrengthMax = 101, TalentMin = 1, TalentMax = 10, SkillMin = 1, SkillMax = 101;

        /// <summary>The position codes of the positions list (Keeper, Defender, Midfielder, Striker).</summary>
        private static readonly int[] PositionCodes = { 0, 1, 3, 5 };

        private readonly IMyTransfermarketService _transfermarketService;
        private TransfermarketSearchSettings _loadedSettings;
        private List<ITableRow> _searchResult;
        private List<ITableRow> _bidsFavourites;
        private List<ITableRow> _myAuctions;
        /// <summary>
        /// -1 means no position, so SkillIndex is -1 and no skill filter is sent.
        /// </summary>
        private int _selectedPosition = -1;
        private int _selectedAgeMin = AgeMin, _selectedAgeMax = AgeMax;
        private int _selectedStrengthMin = StrengthMin, _selectedStrengthMax = StrengthMax;
        private int _selectedTalentMin = TalentMin, _selectedTalentMax = TalentMax;
        private int _selectedSkillMin = SkillMin, _selectedSkillMax = SkillMax;
        private bool _isBudgetLimited;
        private bool _wasReset;
        /// <summary>
        /// Set only by a successful Search and never cleared in this class, so from then on Update
        /// searches again instead of fetching favourites.
        /// </summary>
        private bool _hasSearched;

        #endregion Private props

        #region Public props

        /// <summary>
        /// The search settings the screen starts from (those of the last search); null means the screen's defaults.
        /// </summary>
        public TransfermarketSearchSettings LoadedSettings { get => _loadedSettings; set => Set(ref _loadedSettings, value); }

        public List<ITableRow> SearchResult { get => _searchResult; set => Set(ref _searchResult, value); }

        public List<ITableRow> BidsFavourites { get => _bidsFavourites; set => Set(ref _bidsFavourites, value); }

        public List<ITableRow> MyAuctions { get => _myAuctions; set => Set(ref _myAuctions, value); }

        public List<ComboBoxItem> PositionsList { get; }

        /// <summary>The index in PositionsList; -1 searches every position.</summary>
        public int SelectedPosition
        {
            get => _selectedPosition;
            set
            {
                // SkillIndex depends on the position, so it is raised by hand after Set.
                Set(ref _selectedPosition, value);
                OnPropertyChanged(nameof(SkillIndex));
            }
        }

        /// <summary>The main skill of the chosen position, which the skill slider filters; -1 without a position.</summary>
        public int SkillIndex => SelectedPosition < 0 || SelectedPosition >= PositionCodes.Length ? -1 : new PlayerData { Position = PositionCodes[SelectedPosition] }.GetMainSkillIndex();

        /// <summary>
        /// The view sets these freely; GetSearchInfo passes them on unchanged except for the
        /// strength and skill maxima.
        /// </summary>
        public int SelectedAgeMin { get => _selectedAgeMin; set => Set(ref _selectedAgeMin, value); }
        public int SelectedAgeMax { get => _selectedAgeMax; set => Set(ref _selectedAgeMax, value); }
        public int SelectedStrengthMin { get => _selectedStrengthMin; set => Set(ref _selectedStrengthMin, value); }
        public int SelectedStrengthMax { get => _selectedStrengthMax; set => Set(ref _selectedStrengthMax, value); }
        public int SelectedTalentMin { get => _selectedTalentMin; set => Set(ref _selectedTalentMin, value); }
        public int SelectedTalentMax { get => _selectedTalentMax; set => Set(ref _selectedTalentMax, value); }
        public int SelectedSkillMin { get => _selectedSkillMin; set => Set(ref _selectedSkillMin, value); }
        public int SelectedSkillMax { get => _selectedSkillMax; set => Set(ref _selectedSkillMax, value); }

        /// <summary>Only players whose next bid the club's money covers.</summary>
        public bool IsBudgetLimited { get => _isBudgetLimited; set => Set(ref _isBudgetLimited, value); }

        /// <summary>Changes when the filters go back to their defaults; the view resets its sliders.</summary>
        public bool WasReset { get => _wasReset; set { _wasReset = value; OnPropertyChanged(nameof(WasReset)); } }

        /// <summary>
        /// Builds a new header on every read; its seven columns match, in order, the seven cells of
        /// each row from GetRows.
        /// </summary>
        public HeaderRow PlayersListHeader => new HeaderRow(new[]
        {
            new HeaderCell(CellType.Avatar, 100),
            new HeaderCell("Name".Translate(), 250, TableCellAlignment.Left, CellType.TextTimer),
            new HeaderCell("Age".Translate(), 100),
            new HeaderCell("Talent".Translate(), 100),
            new HeaderCell("Position".Translate(), 140),
            new HeaderCell("Strength".Translate(), 220, cellType: CellType.Strength),
            new HeaderCell("Bid".Translate(), 250, cellType: CellType.NameBid)
        });

        public ICommand SearchCommand { get; }
        public ICommand ResetCommand { get; }
        public ICommand ResetAndSearchCommand { get; }
        public ICommand GoToSearchCommand { get; }
        public ICommand GoToResultCommand { get; }
        public ICommand GoToSquadCommand { get; }
        public ICommand OpenAuctionCommand { get; }

        #endregion Public props

        public TransferMarketViewModel(IMyTransfermarketService transfermarketService)
        {
            _transfermarketService = transfermarketService;
            SearchCommand = new AsyncCommand(Search);
            ResetCommand = new Command(Reset);
            // Reset runs before Search, so the search uses default sliders but keeps the position
            // and the budget limit, which Reset leaves alone.
            ResetAndSearchCommand = new AsyncCommand(async () => { Reset(); await Search(); });
            // Tab 1 is the search form and tab 0 the result list.
            GoToSearchCommand = new Command(() => NavigationService.NavigateTo(ScreenIdentifier.Transfermarket, 1));
            GoToResultCommand = new Command(() => NavigationService.NavigateTo(ScreenIdentifier.Transfermarket, 0));
            GoToSquadCommand = new Command(() => NavigationService.NavigateTo(ScreenIdentifier.Squad));
            OpenAuctionCommand = new Command<TransfermarketPlayerData>(OpenAuction);
            // The order matters: entry i pairs with PositionCodes[i] for the skill lookup.
            PositionsList = new List<ComboBoxItem>
            {
                new ComboBoxItem{Text = "Keeper".Translate()},
                new ComboBoxItem{Text = "Defender".Translate()},
                new ComboBoxItem{Text = "Midfielder".Translate()},
                new ComboBoxItem{Text = "Striker".Translate()},
            };
        }

        public override async Task Update()
        {
            Title = "Transfermarket".Translate();
            // IsBusy covers both the optional balance refresh and the list request.
            IsBusy = true;
            // A screen change zeroes the balance until its refresh answers; the budget search waits for it.
            if (_hasSearched && IsBudgetLimited)
                await ResourceService.UpdateAsync();
            // Before any search, the favourites call stands in; afterwards the current filters are
            // searched again so the result list stays current.
            var response = _hasSearched ? await _transfermarketService.Search(GetSearchInfo()) : await _transfermarketService.GetFavorites();
            // UpdateLists ignores a non-OK response, leaving the lists as they were.
            IsBusy = false;
            UpdateLists(response);
        }

        /// <summary>The filters as the backend takes them: a strength or skill at its slider's end has no upper bound.</summary>
        public TransfermarketInfo GetSearchInfo()
        {
            // Strength at 60-101 sends Min 60, Max 0; at 60-90 it sends 60-90. Without a position,
            // Skill is null and SkillIndex -1. Budget carries ResourceService.Money only when
            // limited, else 0; age and talent pass through unchanged.
            return new TransfermarketInfo
            {
                Age = new SearchCriteria { Min = SelectedAgeMin, Max = SelectedAgeMax },
                Strength = new SearchCriteria { Min = SelectedStrengthMin, Max = SelectedStrengthMax >= StrengthMax ? 0 : SelectedStrengthMax },
                Talent = new SearchCriteria { Min = SelectedTalentMin, Max = SelectedTalentMax },
                Skill = SkillIndex < 0 ? null : new SearchCriteria { Min = SelectedSkillMin, Max = SelectedSkillMax >= SkillMax ? 0 : SelectedSkillMax },
                SkillIndex = SkillIndex,
                Budget = IsBudgetLimited ? ResourceService.Money : 0,
            };
        }

        private async Task Search()
        {
            IsBusy = true;
            var response = await _transfermarketService.Search(GetSearchInfo());
            IsBusy = false;
            // On a non-OK answer nothing changes: not the lists, not LoadedSettings and not
            // _hasSearched.
            if (response.Status != ResponseStatus.OK)
                return;

            _hasSearched = true;
            // Records the filters as set, with the raw 101 maxima rather than the 0 sent to the
            // backend, together with the position index and the budget flag.
            LoadedSettings = new TransfermarketSearchSettings
            {
                SetLimit = IsBudgetLimited,
                PositionIndex = SelectedPosition,
                SlidersValues = new List<TransferMarketSearchPropertySliderValue>
                {
                    new TransferMarketSearchPropertySliderValue { SearchProperty = TransferMarketSearchProperty.Age, SelectedMinValue = SelectedAgeMin, SelectedMaxValue = SelectedAgeMax },
                    new TransferMarketSearchPropertySliderValue { SearchProperty = TransferMarketSearchProperty.Strength, SelectedMinValue = SelectedStrengthMin, SelectedMaxValue = SelectedStrengthMax },
                    new TransferMarketSearchPropertySliderValue { SearchProperty = TransferMarketSearchProperty.Talent, SelectedMinValue = SelectedTalentMin, SelectedMaxValue = SelectedTalentMax },
                    new TransferMarketSearchPropertySliderValue { SearchProperty = TransferMarketSearchProperty.Skill, SelectedMinValue = SelectedSkillMin, SelectedMaxValue = SelectedSkillMax },
                }
            };
            // The lists are filled before switching to the result tab.
            UpdateLists(response);
            NavigationService.NavigateTo(ScreenIdentifier.Transfermarket, 0);
        }

        private void Reset()
        {
            // Position and budget limit are not reset here.
            SelectedAgeMin = AgeMin;
            SelectedAgeMax = AgeMax;
            SelectedStrengthMin = StrengthMin;
            SelectedStrengthMax = StrengthMax;
            SelectedTalentMin = TalentMin;
            SelectedTalentMax = TalentMax;
            SelectedSkillMin = SkillMin;
            SelectedSkillMax = SkillMax;
            // With LoadedSettings null, the screen falls back to its defaults.
            LoadedSettings = null;
            // Its setter notifies without an equality check, so the view hears every reset even
            // when the flag is already true.
            WasReset = true;
        }

        private void UpdateLists(TransfermarketData response)
        {
            if (response.Status != ResponseStatus.OK)
                return;

            // The result list changes only after a search; favourites and own auctions update from
            // every OK response.
            if (_hasSearched)
                SearchResult = GetRows(response.Players);
            BidsFavourites = GetRows(response.Favorites);
            MyAuctions = GetRows(response.Sellings);
        }

        private List<ITableRow> GetRows(TransfermarketPlayerData[] players)
        {
            // A null array gives an empty list. Each row carries its player as CommandParameter
            // for OpenAuctionCommand, and talent above 8, so 9 or 10 with TalentMax 10, gets the
            // positive colour.
            return (players ?? new TransfermarketPlayerData[0]).Select(p =>
                new TableRow(
                    new AvatarCell(p.Country, p.Head),
                    new TextTimerCell(p.Name, p.EndDateValue),
                    new TextCell(p.Age.ToString()),
                    new TextCell(p.Talent.ToString(), color: p.Talent > 8 ? TableCellColor.Positive : TableCellColor.Default),
                    new TextCell(p.GetShortPositionName(), color: TableCellColor.Accent),
                    new StrengthCell(p.Strength),
                    new NameBidCell(p.Name, p.Bid, p.BidTeamName)
                )
                { Command = OpenAuctionCommand, CommandParameter = p }).ToList<ITableRow>();
        }

        private void OpenAuction(TransfermarketPlayerData player)
        {
            // The rows carry the auction's ID.
            ComponentFactory.Resolve<AuctionViewModel>().AuctionId = player.ID;
            // AuctionId is set on the resolved view model before navigating to the auction screen.
            NavigationService.NavigateTo(ScreenIdentifier.Transfermarket_Auction);
        }
    }
}
