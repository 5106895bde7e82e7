/*
 * Builds the ladder screen's standings and rewards tables from the ladder service response and
 * shows a countdown to the ladder's end in the title through the TimerViewModel base. Update
 * fetches the ladder, stores its id, rebuilds both tables, sets the timer end date and, during the
 * tutorial, finds the tutorial team's row. A selectable row runs SelectedTeamCommand, which opens
 * a popup for that team with the stored ladder id and reruns Update if a game was started.
 * Position arrows compare against _previousPositions, a map from team id to last shown position
 * that persists across Update calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace GALBERIX.Core.ViewModels.ScreenViewModels
{
    public class LadderViewModel : TimerViewModel
    {
        #region Properties

        /// <summary>
        /// Base title: Update assigns it directly, and OnTimerRefresh appends the remaining time to
        /// it.
        /// </summary>
        private string _ladderTitle = "GTLadder".Translate();

        private List<ITableRow> _ladderTable;
        public List<ITableRow> LadderTable
        {
            get { return _ladderTable; }
            set { Set(ref _ladderTable, value); }
        }

        private List<ITableRow> _rewardsTable;
        public List<ITableRow> RewardsTable
        {
            get { return _rewardsTable; }
            set { Set(ref _rewardsTable, value); }
        }

        /// <summary>
        /// Row index of the tutorial team within LadderTable. It is set only while the tutorial is
        /// in progress, and FindIndex gives -1 when no row matches.
        /// </summary>
        private int _tutorialTeamIndex;
        public int TutorialTeamIndex
        {
            get { return _tutorialTeamIndex; }
            set { Set(ref _tutorialTeamIndex, value); }
        }

        /// <summary>
        /// Holds the same command instance as SelectedTeamCommand, assigned in the constructor.
        /// </summary>
        public ICommand OpenLadderPopupCommand { get; private set; }

        /// <summary>
        /// A new header is built on every get. The nine columns match, in order, the nine cells
        /// UpdateLadderTable adds: position, flag, logo, club, strength, goals, goal difference,
        /// arrow and points.
        /// </summary>
        public HeaderRow LadderListHeader => new HeaderRow(
                    new HeaderCell("PositionAbbreviation".Translate(), 10, TableCellAlignment.Center),
                    new HeaderCell(CellType.Image, 10),
                    new HeaderCell(CellType.Image, 10),
                    new HeaderCell("Club".Translate(), 35),
                    new HeaderCell("Strength".Translate(), 50, TableCellAlignment.Center, CellType.Strength),
                    new HeaderCell("GoalsAbbreviation".Translate(), 15, TableCellAlignment.Center),
                    new HeaderCell("GoalsDifferenceAbbreviation".Translate(), 12, TableCellAlignment.Center),
                    new HeaderCell(CellType.Image, 15),
                    new HeaderCell("PointsAbbreviation".Translate(), 15, TableCellAlignment.Center)
                );

        /// <summary>
        /// Five columns, matching the position, flag, logo, club and reward cells built in
        /// UpdateRewardsTable.
        /// </summary>
        public HeaderRow RewardsListHeader => new HeaderRow(
                   new HeaderCell("PositionAbbreviation".Translate(), 12, TableCellAlignment.Center),
                   new HeaderCell(CellType.Image, 15),
                   new HeaderCell(CellType.Image, 15),
                   new HeaderCell("Club".Translate(), 40),
                   new HeaderCell("Reward".Translate(), 40, TableCellAlignment.Center)
               );

        public ICommand SelectedTeamCommand { get; private set; }

        public ICommand OpenLineupCommand { get; private set; }

        #endregion

        #region Fields

        private readonly ILadderService _ladderService;
        private readonly IPopupService _popupService;
        private readonly INavigationService _navigationService;

        /// <summary>
        /// Team id mapped to the position shown by the previous Update. Entries are overwritten but
        /// never removed, so a team that comes back later is compared with its last known position.
        /// </summary>
        private Dictionary<Guid, int> _previousPositions;
        /// <summary>
        /// Set by each successful Update and passed to every LadderPopupViewModel, so popups use
        /// the ladder that was most recently loaded.
        /// </summary>
        private Guid _ladderId;

        #endregion

        #region Constructors

        public LadderViewModel(ILadderService ladderService, IPopupService popupService, INavigationService navigationService)
        {
            SelectedTeamCommand = new AsyncCommand<Guid>(ShowLadderPopup);
            // Both properties expose one AsyncCommand, so ladder rows and any binding to
            // OpenLadderPopupCommand open the same popup.
            OpenLadderPopupCommand = SelectedTeamCommand;
            OpenLineupCommand = new Command(GoToLineup);
            _ladderService = ladderService;
            _popupService = popupService;
            _navigationService = navigationService;

            _previousPositions = new Dictionary<Guid, int>();

            // Registers the ladder screen's context menu image and a Lineup entry that runs
            // GoToLineup.
            var shellVm = ComponentFactory.Resolve<ShellViewModel>();

            shellVm.SetContextMenuImage(ScreenIdentifier.GTLadder, -1, "menu_ladder");
            shellVm.AddContextMenuItem(ScreenIdentifier.GTLadder, -1, "Lineup".Translate(), OpenLineupCommand);
        }

        #endregion

        #region Private Helpers

        private void GoToLineup()
        {
            // Sets the lineup view model to a non-friendly with an empty match id before
            // navigating to the lineup formation screen.
            var dest = ComponentFactory.Resolve<LineupFormationViewModel>();
            dest.IsFriendly = false;
            dest.MatchId = Guid.Empty;
            _navigationService.NavigateTo(ScreenIdentifier.Lineup_Formation);
        }

        public override async Task Update()
        {
            Title = _ladderTitle;

            var response = await _ladderService.GetLadder();

            // An empty or missing ladder clears only LadderTable. RewardsTable, _ladderId and the
            // timer keep their earlier values.
            if (response == null || response.Teams == null || response.Teams.Count == 0)
            {
                LadderTable = null;
                return;
            }

            // Stored before the rows are built, so commands on the new rows open popups for this
            // ladder.
            _ladderId = response.LadderId;

            UpdateLadderTable(response);

            UpdateRewardsTable(response);

            //Set timer with end date
            SetEndDate(response.EndDate.ParseToDate());

            //Set tutorial index
            if (TutorialManager.Instance.InProgress)
            {
                // Matches the row whose CommandParameter parses as a Guid equal to the tutorial
                // team id. This works even when the row's Command is null, because
                // CommandParameter is set on every ladder row.
                TutorialTeamIndex =
                    LadderTable.FindIndex(x => x is TableRow tableRow && Guid.TryParse(tableRow.CommandParameter?.ToString(), out var g) && g == Guids.LadderTeamId);
            }
        }

        private void UpdateLadderTable(LadderResponse ladderResponse)
        {
            var tableRows = new List<ITableRow>();
            var teams = ladderResponse.Teams;

            // pos counts only the rows that are shown, so a skipped tutorial team leaves no gap.
            // For teams A, tutorial, B outside the tutorial, A is 1 and B is 2.
            var pos = 0;
            for (var i = 0; i < teams.Count; i++)
            {
                var team = teams[i];

                string tutorialId = null;

                //Tutorial team
                if (TutorialManager.Instance.InProgress && team.TeamId == Guids.LadderTeamId)
                {
                    tutorialId = "button_choose_club";
                }
                //Skip tutorial team outside the tutorial
                else if (team.TeamId == Guids.LadderTeamId)
                {
                    continue;
                }

                pos++;

                var arrow = string.Empty;

                // The arrow is chosen by comparing with the last position. A team that was 2nd and
                // is now 4th has pos > v and gets "arrow_out"; one now 1st gets "arrow_in". A team
                // not seen before gets an empty arrow, as every team does on the first Update.
                if (_previousPositions.TryGetValue(team.TeamId, out var v))
                {
                    if (pos > v)
                    {
                        arrow = "arrow_out";
                    }
                    else if (pos < v)
                    {
                        arrow = "arrow_in";
                    }
                    else
                    {
                        arrow = string.Empty;
                    }
                }

                // Recorded after the comparison, so the next Update compares against this
                // position.
                _previousPositions[team.TeamId] = pos;

                var teamColor = team.GetTeamColor();

                // Positions 1 to 3 get the secondary background.
                var rowBackground = pos <= 3 ? TableRowBackground.Secondary : TableRowBackground.Default;

                // The own team and teams marked Played get a null Command, so their rows open no
                // popup. The team id is still stored as CommandParameter.
                tableRows.Add(
                    new TableRow(
                        new TextCell($"{pos}", TableCellAlignment.Center, teamColor),
                        new ImageCell("flag_" + team.Country),
                        new ImageCell(team.Logo + "_normal"),
                        new TextCell(team.Name, TableCellAlignment.Left, teamColor),
                        GetStrengthCell(team),
                        new TextCell(
                            $"{team.GoalsScored} : {team.GoalsReceived}",
                            TableCellAlignment.Center,
                            teamColor),
                        new TextCell(
                            $"{team.GoalsScored - team.GoalsReceived}",
                            TableCellAlignment.Center,
                            teamColor),
                        new ImageCell(arrow),
                        GetPointsCell(team, teamColor))
                    {
                        Background = rowBackground,
                        Command = team.IsMine || team.Played ? null : SelectedTeamCommand,
                        CommandParameter = team.TeamId,
                        TutorialControlId = tutorialId
                    });
            }
            LadderTable = tableRows;
        }

        /// <summary>
        /// Takes teams in response order with no re-sorting. The tutorial team is filtered out, as
        /// in UpdateLadderTable, unless the tutorial is in progress.
        /// </summary>
        private void UpdateRewardsTable(LadderResponse ladderResponse)
        {
            var tableRows = new List<ITableRow>();
            var teams = ladderResponse.Teams?.Where(t => TutorialManager.Instance.InProgress || t.TeamId != Guids.LadderTeamId).ToList();

            // Caps the table at 15 rows. Null Teams gives 0 rows and an empty RewardsTable.
            var max = Math.Min(15, teams?.Count ?? 0);

            for (var i = 0; i < max; i++)
            {
                var team = teams[i];
                var teamColor = team.GetTeamColor();
                // i is zero-based, so i <= 2 marks the first three places, matching pos <= 3 in
                // the ladder table.
                var rowBackground = i <= 2 ? TableRowBackground.Secondary : TableRowBackground.Default;
                var priceColor = TableCellColor.Default;

                // First place uses the Highlight colour and second place the Accent colour; all
                // other places use Default.
                if (i == 0)
                {
                    priceColor = TableCellColor.Highlight;
                }
                else if (i == 1)
                {
                    priceColor = TableCellColor.Accent;
                }

                TableCell priceCell;

                // Places 1 to 10 fall by 100,000 from 1,000,000 (i=0 gives 1,000,000, i=9 gives
                // 100,000). Places 11 to 15 fall by 10,000 (i=10 gives 90,000, i=14 gives 50,000).
                // N0 formats with the current culture's grouping.
                if (i < 10)
                {
                    priceCell = new TextCell(
                        $"{1000000 - (i * 100000):N0}€",
                        TableCellAlignment.Center,
                        priceColor,
                        TableCellFontSize.Large);
                }
                else
                {
                    priceCell = new TextCell(
                        $"{100000 - ((i - 9) * 10000):N0}€",
                        TableCellAlignment.Center,
                        priceColor,
                        TableCellFontSize.Large);
                }

                tableRows.Add(
                    new TableRow(
                        new TextCell($"{i + 1}", TableCellAlignment.Center, teamColor),
                        new ImageCell("flag_" + team.Country),
                        new ImageCell(team.Logo + "_normal"),
                        new TextCell(team.Name, TableCellAlignment.Left, teamColor),
                        priceCell
                    )
                    {
                        Background = rowBackground
                    });
            }
            RewardsTable = tableRows;
        }

        /// <summary>
        /// Sets the busy flag, then shows the popup for the chosen team on the stored ladder. The
        /// ladder reloads only if the popup reports that a game was started.
        /// </summary>
        private async Task ShowLadderPopup(Guid teamId)
        {
            IsBusy = true;
            var popup = new LadderPopupViewModel(_ladderId, teamId);
            await _popupService.ShowPopupAsync(popup);
            if (popup.IsGameStarted)
            {
                await Update();
            }
        }

        private StrengthCell GetStrengthCell(LadderTeamData team)
        {
            // A negative strength is shown as a strength of 0.
            if (team.Strength < 0)
            {
                return new StrengthCell(0, false);
            }
            return new StrengthCell(team.Strength, false);
        }

        private TextCell GetPointsCell(LadderTeamData team, TableCellColor color)
        {
            // A negative points value is shown as "-".
            if (team.Points < 0)
            {
                return new TextCell("-", TableCellAlignment.Center, color);
            }
            return new TextCell($"{team.Points}", TableCellAlignment.Center, color);
        }

        protected override void OnTimerRefresh(TimeSpan timeLeft, bool isFininshed)
        {
            // When the countdown finishes, the time suffix is removed and the ladder table is
            // cleared. Otherwise the title shows the remaining time.
            if (isFininshed)
            {
                Title = _ladderTitle;
                LadderTable = null;
            }
            else
            {
                Title = $"{_ladderTitle} - {timeLeft.ToLocalizedString()}";
            }
        }

        #endregion
    }
}
