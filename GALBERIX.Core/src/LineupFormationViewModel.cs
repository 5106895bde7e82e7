/*
 * Loads one match's line-up from the lineup service, lets the user drag players onto the fields of
 * a chosen system, and saves the result back. Update maps the stored field-to-player ids onto the
 * chosen system's field objects. Every later edit (a drop or a change of system) builds a new
 * dictionary and hands it to SetFormation, which replaces FormationPlayers and recomputes the
 * strength average and the player table rows. _formation holds the last loaded or saved formation,
 * whose set-piece ids ShowOptions edits and Save checks against the current field players. MatchId
 * and IsFriendly must be set before Update, which passes them to the service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace GALBERIX.Core
{
    /// <summary>
    /// The line-up of one match (Lineup_Formation). Callers name the match before navigating here;
    /// an empty MatchId is the default line-up.
    /// </summary>
    public class LineupFormationViewModel : BaseViewModel
    {
        private readonly ILineupService _lineupService;
        private Guid _matchId;
        private bool _isFriendly;
        private bool _isLocked;
        private decimal _totalStrength;
        private List<ITableRow> _playerTableRows;
        private List<ComboBoxItem> _systems;
        private List<ComboBoxItem> _tactics;
        private MatchSystemData _visibleSystem;
        private MatchSystemData _selectedVisibleSystem;
        private TacticData _selectedTactic;
        private LineupPlayerData _selectedPlayer;
        private LineupPlayerData _tutorialPlayer;
        /// <summary>
        /// Starts empty, so ChangeSystem and FieldPlayers can iterate it before the first load.
        /// </summary>
        private Dictionary<MatchSystemFieldData, LineupPlayerData> _formationPlayers = new Dictionary<MatchSystemFieldData, LineupPlayerData>();
        /// <summary>
        /// The whole squad, set by Update from an OK response; SetFormation builds one table row
        /// per entry.
        /// </summary>
        private List<LineupPlayerData> _players;
        /// <summary>
        /// The last loaded or successfully saved formation; ShowOptions writes the set-piece ids
        /// straight into it, and Save copies them from here.
        /// </summary>
        private MatchFormationData _formation;

        public Guid MatchId { get => _matchId; set => Set(ref _matchId, value); }

        public bool IsFriendly { get => _isFriendly; set => Set(ref _isFriendly, value); }

        public bool IsLocked { get => _isLocked; set => Set(ref _isLocked, value); }

        /// <summary>
        /// The average strength of the players on the field, each on his place.
        /// </summary>
        public decimal TotalStrength { get => _totalStrength; set => Set(ref _totalStrength, value); }

        public HeaderRow PlayersTableHeader => PlayerHeaderRow.Default;

        public List<ITableRow> PlayerTableRows { get => _playerTableRows; set => Set(ref _playerTableRows, value); }

        public List<ComboBoxItem> Systems { get => _systems; set => Set(ref _systems, value); }

        public List<ComboBoxItem> Tactics { get => _tactics; set => Set(ref _tactics, value); }

        /// <summary>
        /// The system chosen in the combo box; choosing one moves the players to the same places of it.
        /// </summary>
        public MatchSystemData VisibleSystem
        {
            get => _visibleSystem;
            set
            {
                Set(ref _visibleSystem, value);
                // A reference comparison: choosing the system already shown does nothing. Because
                // Update writes the field directly, only a choice made through this setter remaps
                // the players.
                if (value != null && value != SelectedVisibleSystem)
                {
                    ChangeSystem(value);
                }
            }
        }

        /// <summary>
        /// The system whose places the field shows.
        /// </summary>
        public MatchSystemData SelectedVisibleSystem { get => _selectedVisibleSystem; set => Set(ref _selectedVisibleSystem, value); }

        public TacticData SelectedTactic { get => _selectedTactic; set => Set(ref _selectedTactic, value); }

        /// <summary>
        /// The player being dragged.
        /// </summary>
        public LineupPlayerData SelectedPlayer { get => _selectedPlayer; set => Set(ref _selectedPlayer, value); }

        public LineupPlayerData TutorialPlayer { get => _tutorialPlayer; set => Set(ref _tutorialPlayer, value); }

        public Dictionary<MatchSystemFieldData, LineupPlayerData> FormationPlayers { get => _formationPlayers; set => Set(ref _formationPlayers, value); }

        public ICommand SelectPlayerCommand { get; }
        public ICommand PlaceToLineupCommand { get; }
        public ICommand UnselectPlayerCommand { get; }

        public LineupFormationViewModel(ILineupService lineupService)
        {
            _lineupService = lineupService;
            SelectPlayerCommand = new Command<LineupPlayerData>(SelectPlayer);
            PlaceToLineupCommand = new Command<MatchSystemFieldData>(PlaceToLineup);
            // Ends a drag whatever the parameter is.
            UnselectPlayerCommand = new Command<LineupPlayerData>(x => SelectedPlayer = null);

            // Options and Save are offered through the shell's context menu for this screen, each
            // wrapped in an AsyncCommand.
            ShellViewModel.AddContextMenuItem(ScreenIdentifier.Lineup_Formation, -1, "Options".Translate(), new AsyncCommand(ShowOptions));
            ShellViewModel.AddContextMenuItem(ScreenIdentifier.Lineup_Formation, -1, "Save".Translate(), new AsyncCommand(Save));
        }

        public override async Task Update()
        {
            Title = "Lineup".Translate();
            IsBusy = true;
            // Clears any drag left over from a previous visit.
            SelectedPlayer = null;

            var response = await _lineupService.GetMatchLineup(MatchId, IsFriendly);
            // On a failed or missing response only IsBusy changes, so the screen keeps whatever it
            // showed before.
            if (response?.Status == ResponseStatus.OK)
            {
                IsLocked = response.IsLocked;
                // Missing lists become empty ones so the lookups below and in SetFormation never
                // meet null.
                _players = response.Players ?? new List<LineupPlayerData>();
                _formation = response.FormationData ?? new MatchFormationData();
                var systems = response.Systems ?? new List<MatchSystemData>();
                var tactics = response.Tactics ?? new TacticData[0];

                Systems = systems.ToComboBoxItems(x => x.Name);
                Tactics = tactics.ToComboBoxItems(x => x.Name);
                // Falls back to the first tactic when the stored id is not offered; stays null if
                // there are no tactics.
                SelectedTactic = tactics.FirstOrDefault(x => x.ID == _formation.TacticId) ?? tactics.FirstOrDefault();

                // Falls back to the first system when the stored SystemId matches none, as with an
                // unset Guid.Empty.
                var system = systems.FirstOrDefault(x => x.Id == _formation.SystemId) ?? systems.FirstOrDefault();
                var formation = new Dictionary<MatchSystemFieldData, LineupPlayerData>();
                // Only fields of the chosen system whose id is in Positions and whose player is in
                // the squad are placed; all other stored entries are dropped without notice.
                if (system != null && _formation.Positions != null)
                {
                    foreach (var field in system.Fields)
                    {
                        if (_formation.Positions.TryGetValue(field.Id, out var playerId))
                        {
                            var player = _players.FirstOrDefault(x => x.ID == playerId);
                            if (player != null)
                                formation[field] = player;
                        }
                    }
                }

                // The field's places first, then the players on them (the view reads both).
                _visibleSystem = system;
                // Writing the field and raising the change by hand skips the setter, so loading
                // does not run ChangeSystem and remap the players just placed.
                OnPropertyChanged(nameof(VisibleSystem));
                SelectedVisibleSystem = system;
                SetFormation(formation);

                // Offers the first squad player who is on no field, bench fields included; null
                // when the tutorial does not ask for it or everyone is placed.
                TutorialPlayer = TutorialManager.Instance.ShouldChangeLineup() ? _players.FirstOrDefault(x => !formation.ContainsValue(x)) : null;
            }

            IsBusy = false;
        }

        private void SelectPlayer(LineupPlayerData player)
        {
            // A locked line-up cannot be dragged from.
            if (IsLocked || player == null)
                return;

            SelectedPlayer = player;
        }

        /// <summary>
        /// The dragged player takes the place; a player there goes to the dragged one's old place, or off the line-up.
        /// </summary>
        private void PlaceToLineup(MatchSystemFieldData field)
        {
            var player = SelectedPlayer;
            // The selection is cleared before the checks, so a rejected drop still ends the drag.
            SelectedPlayer = null;
            if (IsLocked || player == null || field == null)
                return;

            // Works on a copy: FormationPlayers is replaced as a whole, never changed in place.
            var formation = new Dictionary<MatchSystemFieldData, LineupPlayerData>(FormationPlayers);
            // For a player on no field, FirstOrDefault returns the default pair, whose Key is
            // null.
            var oldField = formation.FirstOrDefault(x => x.Value == player).Key;
            formation.TryGetValue(field, out var other);

            // Example: A on field 1 and B on field 2; dropping A on 2 gives 2 = A and 1 = B, a
            // swap. Dropping unplaced C on 2 leaves oldField null, so B leaves the line-up.
            // Dropping A on its own field just places it again.
            if (oldField != null)
                formation.Remove(oldField);
            formation[field] = player;
            if (other != null && other != player && oldField != null)
                formation[oldField] = other;

            SetFormation(formation);
        }

        /// <summary>
        /// Players keep their slot by DropInfo.FormationIndex: the player at index 7 goes to the
        /// new system's field with index 7, even if its position differs. A player whose index has
        /// no field in the new system leaves the line-up.
        /// </summary>
        private void ChangeSystem(MatchSystemData system)
        {
            var formation = new Dictionary<MatchSystemFieldData, LineupPlayerData>();
            foreach (var placed in FormationPlayers)
            {
                var index = placed.Key.DropInfo.FormationIndex;
                var field = system.Fields.FirstOrDefault(x => x.DropInfo.FormationIndex == index);
                if (field != null)
                    formation[field] = placed.Value;
            }

            // The shown system is switched before SetFormation, so the view has the new places
            // when the players arrive.
            SelectedVisibleSystem = system;
            SetFormation(formation);
        }

        private void SetFormation(Dictionary<MatchSystemFieldData, LineupPlayerData> formation)
        {
            FormationPlayers = formation;

            // Bench fields count toward neither the strength nor FieldPlayers.
            var onField = formation.Where(x => x.Key.PositionId != MatchPositions.Bench).ToList();
            // Averages each player's strength for the position of his field; a missing entry
            // counts as 0. Example: 70, 80 and 0 give 50.0. The empty case returns 0 because
            // Average throws on an empty sequence.
            TotalStrength = onField.Count == 0 ? 0 : Math.Round(onField.Average(x => x.Value.GetStrengthForPositionId(x.Key.PositionId)), 1);

            // Every squad player gets a row; IsOnField is also true for bench players, since
            // ContainsValue checks every field.
            PlayerTableRows = PlayerRow.GetPlayersTableRows(_players, (row, player) =>
            {
                row.Command = SelectPlayerCommand;
                row.CommandParameter = player;
                row.IsOnField = formation.ContainsValue(player);
            }, null, true, false);
        }

        private List<LineupPlayerData> FieldPlayers()
        {
            // The players on non-bench fields, the set that set-piece choices and the 11-player
            // check use.
            return FormationPlayers.Where(x => x.Key.PositionId != MatchPositions.Bench).Select(x => x.Value).ToList();
        }

        private async Task ShowOptions()
        {
            var fieldPlayers = FieldPlayers();
            // Gives null for an id of a player no longer on the field, e.g. a benched captain, so
            // the popup shows no choice there.
            LineupPlayerData Find(Guid id) => fieldPlayers.FirstOrDefault(x => x.ID == id);

            var options = new LineupOptionsPopupViewModel
            {
                Players = fieldPlayers.ToComboBoxItems(x => x.Name),
                Captain = Find(_formation.CaptainId),
                Corner = Find(_formation.CornerId),
                Penalty = Find(_formation.PenaltyId),
                Freekick = Find(_formation.FreekickId),
            };

            // Changes are kept only after Done on an unlocked line-up, and only in _formation;
            // nothing reaches the backend until Save.
            if (await PopupService.ShowPopupAsync(options) == PopupResult.Done && !IsLocked)
            {
                // A cleared choice is stored as Guid.Empty.
                _formation.CaptainId = options.Captain?.ID ?? Guid.Empty;
                _formation.CornerId = options.Corner?.ID ?? Guid.Empty;
                _formation.PenaltyId = options.Penalty?.ID ?? Guid.Empty;
                _formation.FreekickId = options.Freekick?.ID ?? Guid.Empty;
            }
        }

        private async Task Save()
        {
            // Nothing is sent while locked or before a system has been shown.
            if (IsLocked || SelectedVisibleSystem == null)
                return;

            var fieldPlayers = FieldPlayers();
            // A set-piece id whose player is no longer on the field is sent as Guid.Empty.
            Guid Keep(Guid id) => fieldPlayers.Any(x => x.ID == id) ? id : Guid.Empty;

            var formation = new MatchFormationData
            {
                SystemId = SelectedVisibleSystem.Id,
                TacticId = SelectedTactic?.ID ?? Guid.Empty,
                Positions = FormationPlayers.ToDictionary(x => x.Key.Id, x => x.Value.ID),
                CaptainId = Keep(_formation.CaptainId),
                CornerId = Keep(_formation.CornerId),
                PenaltyId = Keep(_formation.PenaltyId),
                FreekickId = Keep(_formation.FreekickId),
            };

            IsBusy = true;
            // The last argument is true for an empty MatchId, the default line-up.
            var response = await _lineupService.SaveLineup(formation, MatchId, IsFriendly, MatchId == Guid.Empty);
            IsBusy = false;

            if (response?.Status == ResponseStatus.OK)
            {
                // _formation changes only on an OK response, so a failed save keeps the previous
                // values.
                _formation = formation;
                // The line-up is saved either way; with fewer than 11 non-bench players (e.g. 10)
                // the coach shows a warning instead of the toast.
                if (fieldPlayers.Count < 11)
                    PopupService.ShowOkMessage("LineupIncompleteMessage".Translate(), Character.Coach);
                else
                    PopupService.ShowToast("LineupSaved".Translate());
            }
        }
    }
}
