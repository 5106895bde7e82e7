/*
 * Builds the league screen's four tables: standings, results grouped by matchday, the player's own
 * fixtures, and top scorers. Update stores the league table response in a field, then builds the
 * matches, fixtures and goal getters tables from the other service calls. Standings are built by
 * ShowLeagueTable, which the three context menu commands also call to switch between full,
 * home-only and away-only views without fetching again. Standing rows for other teams open a
 * compare popup for that team.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace GALBERIX.Core.ViewModels.ScreenViewModels
{
    public class LeagueViewModel : BaseViewModel
    {
        #region Properties

        private List<ITableRow> _leagueTable;
        public List<ITableRow> LeagueTable
        {
            get { return _leagueTable; }
            set { Set(ref _leagueTable, value); }
        }

        private List<ITableRow> _matchesTable;
        public List<ITableRow> MatchesTable
        {
            get { return _matchesTable; }
            set { Set(ref _matchesTable, value); }
        }

        private List<ITableRow> _fixtureListTable;
        public List<ITableRow> FixtureListTable
        {
            get { return _fixtureListTable; }
            set { Set(ref _fixtureListTable, value); }
        }

        private List<ITableRow> _goalGettersTable;
        public List<ITableRow> GoalGettersTable
        {
            get { return _goalGettersTable; }
            set { Set(ref _goalGettersTable, value); }
        }

        /// <summary>
        /// Taken from the first team in the response, not the first after sorting, and shown in the
        /// standings section heading.
        /// </summary>
        private int _totalMatches;
        public int TotalMatches
        {
            get { return _totalMatches; }
            set { Set(ref _totalMatches, value); }
        }

        /// <summary>
        /// The eleven columns match, in order, the cells built per team in ShowLeagueTable.
        /// </summary>
        public HeaderRow LeagueListHeader =>
                new HeaderRow(
                    new HeaderCell("PositionAbbreviation".Translate(), 12, TableCellAlignment.Center),
                    new HeaderCell(CellType.Image, 15),
                    new HeaderCell(CellType.Image, 15),
                    new HeaderCell("Club".Translate(), 50),
                    new HeaderCell("Strength".Translate(), 50, TableCellAlignment.Center, CellType.Strength),
                    new HeaderCell("WinsAbbreviation".Translate(), 12, TableCellAlignment.Center),
                    new HeaderCell("DrawsAbbreviation".Translate(), 12, TableCellAlignment.Center),
                    new HeaderCell("LossAbbreviation".Translate(), 12, TableCellAlignment.Center),
                    new HeaderCell("GoalsAbbreviation".Translate(), 12, TableCellAlignment.Center),
                    new HeaderCell("GoalsDifferenceAbbreviation".Translate(), 12, TableCellAlignment.Center),
                    new HeaderCell("PointsAbbreviation".Translate(), 12, TableCellAlignment.Center)
                );

        /// <summary>
        /// Seven columns: home flag, logo, name, score, then away name, logo and flag, mirrored to
        /// the right.
        /// </summary>
        public HeaderRow MatchesHeader => new HeaderRow(
                   new HeaderCell(CellType.Image, 10),
                    new HeaderCell(CellType.Image, 10),
                    new HeaderCell("Home".Translate(), 50),
                    new HeaderCell("Result".Translate(), 50, TableCellAlignment.Center),
                    new HeaderCell("Away".Translate(), 50, TableCellAlignment.Right),
                    new HeaderCell(CellType.Image, 10),
                    new HeaderCell(CellType.Image, 10)
               );

        /// <summary>
        /// The last column is an ImageTextCell that shows either an icon or a text for each
        /// fixture.
        /// </summary>
        public HeaderRow FixtureListHeader => new HeaderRow(
                   new HeaderCell("Date".Translate(), 25, TableCellAlignment.Center),
                    new HeaderCell(CellType.Image, 10),
                    new HeaderCell("Home".Translate(), 40),
                    new HeaderCell(CellType.Image, 10),
                    new HeaderCell("Away".Translate(), 40),
                    new HeaderCell("FormationAbbreviation".Translate(), 10, TableCellAlignment.Center, CellType.ImageText)
               );

        /// <summary>
        /// Seven columns matching the goal getters rows built in Update.
        /// </summary>
        public HeaderRow GoalGettersHeader => new HeaderRow(
                    new HeaderCell("PositionAbbreviation".Translate(), 11, TableCellAlignment.Center),
                    new HeaderCell(CellType.Avatar, 25),
                    new HeaderCell("Name".Translate(), 50),
                    new HeaderCell("Strength".Translate(), 50, TableCellAlignment.Center, CellType.Strength),
                    new HeaderCell(CellType.Image, 20),
                    new HeaderCell("Club".Translate(), 40, TableCellAlignment.Center),
                    new HeaderCell("GoalsAbbreviation".Translate(), 11, TableCellAlignment.Center)
                );
        #endregion

        #region Fields

        private readonly ILeagueService _leagueService;
        /// <summary>
        /// Kept so that ShowLeagueTable can rebuild the home, away or full view from the context
        /// menu without calling the service again.
        /// </summary>
        private LeagueTableResponse _leagueTableResponse;
        private readonly ICommand _showCompareCommand;

        #endregion

        #region Constructors

        public LeagueViewModel(ILeagueService leagueService)
        {
            _showCompareCommand = new AsyncCommand<Guid>(OpenCompare);
            _leagueService = leagueService;

            var shellVm = ComponentFactory.Resolve<ShellViewModel>();

            //ContextMenu
            shellVm.SetContextMenuImage(ScreenIdentifier.League, 0, "menu_team");
            // Arguments are (home, away): (true, true) is the full table, (true, false) the home
            // table and (false, true) the away table.
            shellVm.AddContextMenuItem(ScreenIdentifier.League, 0, "LeagueTable".Translate(), new Command(() => { ShowLeagueTable(true, true); }));
            shellVm.AddContextMenuItem(ScreenIdentifier.League, 0, "HomeTable".Translate(), new Command(() => { ShowLeagueTable(true, false); }));
            shellVm.AddContextMenuItem(ScreenIdentifier.League, 0, "AwayTable".Translate(), new Command(() => { ShowLeagueTable(false, true); }));
        }

        #endregion

        #region Public Methods

        public override async Task Update()
        {
            Title = "League".Translate();

            // All three league service calls in Update pass Guid.Empty.
            _leagueTableResponse = await _leagueService.GetLeagueTable(Guid.Empty);
            var matchesResponse = await _leagueService.GetMatches(Guid.Empty);

            // Always resets to the full view. A null or empty league response clears LeagueTable.
            ShowLeagueTable(true, true);

            //Matches
            if (matchesResponse != null && matchesResponse.Matches != null && matchesResponse.Matches.Count > 0)
            {
                // Reached only when at least one match exists. Otherwise MatchesTable and
                // FixtureListTable keep the values from the last Update that had matches.
                var matchesTableRows = new List<ITableRow>();
                // GroupBy keeps the order in which dates first appear, and i numbers the groups in
                // that order. Dates D1, D1, D2 give Matchday 1 for D1 and Matchday 2 for D2.
                var matches = matchesResponse.Matches.GroupBy(x => x.Date);

                var i = 1;
                foreach (var matchday in matches)
                {
                    matchesTableRows.Add(new SectionRow
                    {
                        Name = "Matchday".Translate() + $" {i} - {matchday.Key.ParseToDate().ToGTDateTimeString()}",
                        Alignment = TableCellAlignment.Center
                    });

                    foreach (var match in matchday)
                    {
                        var teamColor = match.GetTeamColor();

                        matchesTableRows.Add(
                            new TableRow(
                                new ImageCell("flag_" + match.HomeCountry),
                                new ImageCell(match.HomeLogo + "_normal"),
                                new TextCell(match.HomeName, TableCellAlignment.Left, teamColor),
                                new TextCell(match.GetMatchScore(), TableCellAlignment.Center, teamColor, TableCellFontSize.Large),
                                new TextCell(match.AwayName, TableCellAlignment.Right, teamColor),
                                new ImageCell(match.AwayLogo + "_normal"),
                                new ImageCell("flag_" + match.AwayCountry)
                            ));
                    }
                    i++;
                }
                MatchesTable = matchesTableRows;

                //Fixture list
                var matchData = matchesResponse.Matches.Where(x => x.MyTeam > 0);

                // Only matches with MyTeam > 0 are listed. Below, a MyTeam of 1 uses the home
                // shirt and 2 the away shirt.
                var fixtureListTableRows = new List<ITableRow>();

                foreach (var match in matchData)
                {
                    var teamColor = match.GetFixtureColor();

                    string text = null;
                    string icon = null;

                    var date = match.Date.ParseToDate();

                    // A scored match shows its score. Otherwise minTimespan is the number of
                    // minutes from DateTime.UtcNow to kickoff.
                    if (match.HasScore)
                    {
                        text = match.GetMatchScore();
                    }
                    else
                    {
                        var minTimespan = (date - DateTime.UtcNow).TotalMinutes;

                        // Kickoff in 25.4 minutes shows "25 Minutes". A kickoff 30 minutes ago
                        // (-30) shows Live. Exactly 0 or 60 minutes, or more than 95 minutes past,
                        // falls through to the lineup and shirt checks.
                        if (minTimespan < 60 && minTimespan > 0)
                        {
                            text = $"{minTimespan:N0} " + "Minutes".Translate();
                        }
                        else if (minTimespan < 0 && minTimespan > -95)
                        {
                            text = "Live".Translate();
                        }
                        else if (match.HasLineup)
                        {
                            // A set lineup shows the check icon, which takes precedence over the
                            // shirt icon.
                            icon = "haken";
                        }
                        else if (match.MyTeam == 1)
                        {
                            // A null shirt name becomes an empty icon.
                            icon = matchesResponse.HomeTrikot ?? "";
                        }
                        else if (match.MyTeam == 2)
                        {
                            icon = matchesResponse.AwayTrikot ?? "";
                        }
                        else
                        {
                            // Reached only when MyTeam is neither 1 nor 2 and no lineup is set.
                            text = "- : -";
                        }
                    }

                    // Each branch above sets either icon or text and leaves the other null.
                    fixtureListTableRows.Add(
                       new TableRow(
                            new TextCell(match.Date.ParseToDate().ToGTDateTimeString(), TableCellAlignment.Center, teamColor),
                            new ImageCell(match.HomeLogo + "_normal"),
                            new TextCell(match.HomeName, TableCellAlignment.Left, teamColor),
                            new ImageCell(match.AwayLogo + "_normal"),
                            new TextCell(match.AwayName, TableCellAlignment.Left, teamColor),
                            new ImageTextCell(icon, text) { Color = teamColor }
                        ));
                }
                FixtureListTable = fixtureListTableRows;
            }

            //Goalgetters
            var goalGettersResponse = await _leagueService.GetGoalGetters(Guid.Empty);

            // A missing or empty response clears the goal getters table.
            if (goalGettersResponse == null || goalGettersResponse.Players == null || goalGettersResponse.Players.Count == 0)
            {
                GoalGettersTable = null;
            }
            else
            {
                var goalGettersRows = new List<ITableRow>();

                // Sorted by goals, highest first. Players with equal goals keep their response
                // order and still get distinct ranks from i + 1.
                var sortedPlayers = goalGettersResponse.Players.OrderByDescending(x => x.Goals).ToArray();

                for (var i = 0; i < sortedPlayers.Length; i++)
                {
                    var player = sortedPlayers[i];
                    var playerColor = player.GetPlayerColor();

                    goalGettersRows.Add(TableRow.Create(
                        new TextCell($"{i + 1}", TableCellAlignment.Center, playerColor),
                        new AvatarCell(player.Country, player.Head),
                        new TextCell(player.Name, TableCellAlignment.Left, playerColor),
                        new StrengthCell(player.Strength, true),
                        new ImageCell(player.TeamLogo + "_normal"),
                        new TextCell(player.TeamName, TableCellAlignment.Center, playerColor),
                        new TextCell($"{player.Goals}", TableCellAlignment.Center, playerColor))
                    );
                }
                GoalGettersTable = goalGettersRows;
            }
        }

        #endregion

        #region Command Handlers

        /// <summary>
        /// Rebuilds the standings for the chosen scope from the stored response. Both flags true
        /// means all matches; one flag selects home or away only.
        /// </summary>
        private void ShowLeagueTable(bool home, bool away)
        {
            if (_leagueTableResponse == null || _leagueTableResponse.Teams == null || _leagueTableResponse.Teams.Count == 0)
            {
                LeagueTable = null;
                return;
            }

            var leagueTableRows = new List<ITableRow>();
            // Orders by points, then goal difference, then strength, all computed for the selected
            // scope. Two teams on 10 points with differences of +3 and +1 are placed with the +3
            // team first.
            var teams = _leagueTableResponse.Teams
                .OrderByDescending(x => x.GetTotalPoints(home, away))
                .ThenByDescending(x => x.GetGoalDifference(home, away))
                .ThenByDescending(x => x.Strength).ToArray();

            // Teams is known to be non-empty here because of the check above.
            TotalMatches = _leagueTableResponse.Teams[0].TotalMatches;

            var tableType = string.Empty;

            // Only the home-only and away-only views add a suffix to the heading.
            if (home && !away)
            {
                tableType = " - " + "HomeTable".Translate();
            }
            else if (!home & away)
            {
                tableType = " - " + "AwayTable".Translate();
            }

            // The heading shows the local current date, and only the full table gives it the
            // secondary background.
            leagueTableRows.Add(new SectionRow
            {
                Name = $"{"Matchday".Translate()} {TotalMatches} - {DateTime.Now.ToGTShortDateString()}{tableType}",
                Alignment = TableCellAlignment.Center,
                Background = home && away ? TableRowBackground.Secondary : TableRowBackground.Default
            });

            for (var i = 0; i < teams.Length; i++)
            {
                var team = teams[i];
                var teamColor = team.GetTeamColor();

                var rowBackground = home && away ? TableRowBackground.Secondary : TableRowBackground.Default;

                // Zones apply only to the full table, and the Dismount check runs first. With 18
                // teams, Mount 3 and Dismount 2, rows 0 to 2 stay Secondary, rows 3 to 15 become
                // Default and rows 16 to 17 become Inactive. Single-side views use Default for
                // every row.
                if (home && away)
                {
                    if (i >= (teams.Length - _leagueTableResponse.Dismount))
                    {
                        rowBackground = TableRowBackground.Inactive;
                    }
                    else if (i >= _leagueTableResponse.Mount)
                    {
                        rowBackground = TableRowBackground.Default;
                    }
                }

                // The own team's row gets a null Command. Every other row opens the compare popup
                // with its team id.
                leagueTableRows.Add(
                    new TableRow(
                        new TextCell($"{i + 1}", TableCellAlignment.Center, teamColor),
                        new ImageCell("flag_" + team.Country),
                        new ImageCell(team.Logo + "_normal"),
                        new TextCell(team.Name, TableCellAlignment.Left, teamColor),
                        new StrengthCell(team.Strength, false),
                        new TextCell($"{team.GetWins(home, away)}", TableCellAlignment.Center, teamColor),
                        new TextCell($"{team.GetDraws(home, away)}", TableCellAlignment.Center, teamColor),
                        new TextCell($"{team.GetLosses(home, away)}", TableCellAlignment.Center, teamColor),
                        new TextCell(
                            $"{team.GetGoalsScored(home, away)}:{team.GetGoalsReceived(home, away)}",
                            TableCellAlignment.Center,
                            teamColor),
                        new TextCell($"{team.GetGoalDifference(home, away)}", TableCellAlignment.Center, teamColor),
                        new TextCell($"{team.GetTotalPoints(home, away)}", TableCellAlignment.Center, teamColor)
                    )
                    {
                        Background = rowBackground,
                        Command = team.IsMine ? null : _showCompareCommand,
                        CommandParameter = team.Id
                    });
            }
            LeagueTable = leagueTableRows;
        }

        private Task OpenCompare(Guid teamId)
        {
            // Uses the PopupService from the base class, not an injected one, and sets the chosen
            // team on the popup before showing it.
            return PopupService.ShowPopupAsync(new ComparePopupViewModel(true) { TeamId = teamId });
        }

        #endregion
    }
}
