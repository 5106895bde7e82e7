/*
 * Shows another team's club details next to the user's own team in a tabbed popup, filling each
 * tab from the team, squad, league and friends services. Update must run after TeamId is set: it
 * loads the viewed club first and then the user's club, because the comparison list reads both
 * TeamData and MyTeamData. The remaining tabs are fetched on first selection through SelectMenu,
 * and _loadingStatus records which tabs were already handled. The like/unlike and challenge
 * commands act on TeamId, show the shell's progress indicator while the request runs, and change
 * IsFriends or IsChallangeSended only when the response status is OK.
 */
using GALBERIX.Core;
using Microsoft.AspNetCore.SignalR.Client;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace GALBERIX.Core
{
    /// <summary>
    /// The popup view model for comparing a team with the user's own team; services are resolved
    /// from ComponentFactory in the constructor, not injected.
    /// </summary>
    public class ComparePopupViewModel : BasePopupViewModel
    {
        private readonly INewTeamService _teamService;
        private readonly ISquadService _squadService;
        private readonly ILeagueService _leagueService;
        private readonly IFriendsService _friendsService;
        private readonly IPopupService _popupService;
        private readonly IShell _shell;

        #region Publics
        /// <summary>
        /// True while SelectMenu is fetching a tab's data; the like and challenge commands use the
        /// shell progress indicator instead.
        /// </summary>
        private bool _isBusy;
        public bool IsBusy
        {
            get => _isBusy;
            set => Set(ref _isBusy, value);
        }

        /// <summary>
        /// Starts on Compare, and the constructor may switch it to Club; setting it here does not
        /// load anything.
        /// </summary>
        private ComparePopupMenuItem _selectedItem = ComparePopupMenuItem.Compare;
        public ComparePopupMenuItem SelectedItem
        {
            get => _selectedItem;
            set => Set(ref _selectedItem, value);
        }

        /// <summary>
        /// Must be set before Update runs; while it is Guid.Empty, Update, LikeUnlike and
        /// SendChallange return without calling any service.
        /// </summary>
        private Guid _teamId;
        public Guid TeamId
        {
            get => _teamId;
            set => Set(ref _teamId, value);
        }

        /// <summary>
        /// Single-column facts about the viewed club, built by GetClub.
        /// </summary>
        private List<TextValueItem> _clubInfo;
        public List<TextValueItem> ClubInfo
        {
            get => _clubInfo;
            set => Set(ref _clubInfo, value);
        }

        private TeamData _teamData;
        public TeamData TeamData
        {
            get => _teamData;
            set => Set(ref _teamData, value);
        }

        /// <summary>
        /// The user's own team, loaded by GetMyClub after TeamData, so both sides are available for
        /// ForeignInfo.
        /// </summary>
        private TeamData _myTeamData;
        public TeamData MyTeamData
        {
            get => _myTeamData;
            set => Set(ref _myTeamData, value);
        }

        private string _clubName;
        public string ClubName
        {
            get => _clubName;
            set => Set(ref _clubName, value);
        }

        private string _logo;
        public string Logo
        {
            get => _logo;
            set => Set(ref _logo, value);
        }

        private string _myClubName;
        public string MyClubName
        {
            get => _myClubName;
            set => Set(ref _myClubName, value);
        }

        private string _myLogo;
        public string MyLogo
        {
            get => _myLogo;
            set => Set(ref _myLogo, value);
        }

        private string _homeTrikot;
        public string HomeTrikot
        {
            get => _homeTrikot;
            set => Set(ref _homeTrikot, value);
        }

        private string _awayTrikot;
        public string AwayTrikot
        {
            get => _awayTrikot;
            set => Set(ref _awayTrikot, value);
        }

        /// <summary>
        /// Side-by-side rows with the viewed club's value first and the user's value second.
        /// </summary>
        private List<TextTwoValuesItem> _foreignInfo;
        public List<TextTwoValuesItem> ForeignInfo
        {
            get => _foreignInfo;
            set => Set(ref _foreignInfo, value);
        }

        /// <summary>
        /// Decides whether LikeUnlike calls Like or Unlike; flipped only after an OK response.
        /// </summary>
        private bool _isFriends;
        public bool IsFriends
        {
            get => _isFriends;
            set => Set(ref _isFriends, value);
        }

        /// <summary>
        /// Set to true after a challenge is sent successfully and never reset in this class.
        /// </summary>
        private bool _isChallangeSended;
        public bool IsChallangeSended
        {
            get => _isChallangeSended;
            set => Set(ref _isChallangeSended, value);
        }

        public ICommand LikeUnlikeCommand { get; }
        public ICommand SendChallangeCommand { get; }

        /// <summary>
        /// Each access builds a new header; its four columns must stay in the same order as the
        /// four cells GetSquad creates for every player row.
        /// </summary>
        public HeaderRow PlayersListHeader =>
            new HeaderRow(
                new HeaderCell(CellType.Avatar, 100),
                new HeaderCell("Player".Translate(), 300, TableCellAlignment.Left, CellType.PlayerInfo),
                new HeaderCell("Age".Translate(), 100),
                new HeaderCell("Talent".Translate(), 100)
                );

        /// <summary>
        /// Matches the eight cells per row in GetLeague: position, flag, logo, club, wins, draws,
        /// losses, points.
        /// </summary>
        public HeaderRow LeagueListHeader =>
            new HeaderRow(
                new HeaderCell("PositionAbbreviation".Translate(), 25),
                new HeaderCell(CellType.Image, 8),
                new HeaderCell(CellType.Image, 8),
                new HeaderCell("Club".Translate(), 80, TableCellAlignment.Left, CellType.TeamInfo),
                new HeaderCell("WinsAbbreviation".Translate(), 12),
                new HeaderCell("DrawsAbbreviation".Translate(), 12),
                new HeaderCell("LossAbbreviation".Translate(), 12),
                new HeaderCell("PointsAbbreviation".Translate(), 20)
                );

        /// <summary>
        /// Matches the five cells per row in GetMatches: home logo, home name, score, away name,
        /// away logo.
        /// </summary>
        public HeaderRow MatchesHeader =>
            new HeaderRow(
                new HeaderCell(CellType.Image, 10),
                new HeaderCell("Home".Translate(), 60, TableCellAlignment.Left),
                new HeaderCell("Result".Translate(), 50),
                new HeaderCell("Away".Translate(), 60, TableCellAlignment.Right),
                new HeaderCell(CellType.Image, 10)
                );

        /// <summary>
        /// Matches the five cells per row in GetGoalgetters: rank, avatar, name, club, goals.
        /// </summary>
        public HeaderRow GoalGettersHeader =>
            new HeaderRow(
                new HeaderCell("PositionAbbreviation".Translate(), 25),
                new HeaderCell(CellType.Avatar, 20),
                new HeaderCell("Name".Translate(), 60, TableCellAlignment.Left),
                new HeaderCell("Club".Translate(), 50),
                new HeaderCell("GoalsAbbreviation".Translate(), 20)
                );

        /// <summary>
        /// Null when the squad response has no players; left unchanged when the response status is
        /// not OK.
        /// </summary>
        List<ITableRow> _playerTableRows;
        public List<ITableRow> PlayerTableRows
        {
            get => _playerTableRows;
            set => Set(ref _playerTableRows, value);
        }

        private List<ITableRow> _leagueTableRows;
        public List<ITableRow> LeagueTableRows
        {
            get => _leagueTableRows;
            set => Set(ref _leagueTableRows, value);
        }

        private List<ITableRow> _matchesTableRows;
        public List<ITableRow> MatchesTableRows
        {
            get => _matchesTableRows;
            set => Set(ref _matchesTableRows, value);
        }

        private List<ITableRow> _goalGettersTableRows;
        public List<ITableRow> GoalGettersTableRows
        {
            get => _goalGettersTableRows;
            set => Set(ref _goalGettersTableRows, value);
        }

        public ICommand SelectMenuCommand { get; }
        #endregion

        /// <summary>
        /// showClub only picks the starting tab; SelectedItem is assigned directly instead of going
        /// through SelectMenu, so no tab data is fetched here.
        /// </summary>
        public ComparePopupViewModel(bool showClub = false)
        {
            this.IsLoadingVisible = true;
            this.Title = "Compare".Translate();

            // Every enum value gets an entry set to false, so the indexer reads in SelectMenu
            // always find a key.
            _loadingStatus = new Dictionary<ComparePopupMenuItem, bool>();
            foreach (ComparePopupMenuItem menu in Enum.GetValues(typeof(ComparePopupMenuItem)) as ComparePopupMenuItem[])
            {
                _loadingStatus[menu] = false;
            }

            _teamService = ComponentFactory.Resolve<INewTeamService>();
            _squadService = ComponentFactory.Resolve<ISquadService>();
            _leagueService = ComponentFactory.Resolve<ILeagueService>();
            _friendsService = ComponentFactory.Resolve<IFriendsService>();
            _popupService = ComponentFactory.Resolve<IPopupService>();
            _shell = ComponentFactory.Resolve<IShell>();

            this.Size = PopupSize.Large;
            this.SelectMenuCommand = new AsyncCommand<ComparePopupMenuItem>(SelectMenu);
            this.LikeUnlikeCommand = new AsyncCommand(LikeUnlike);
            this.SendChallangeCommand = new AsyncCommand(SendChallange);
            this.SelectedItem = showClub ? ComparePopupMenuItem.Club : ComparePopupMenuItem.Compare;
        }

        /// <summary>
        /// Starts or stops the shell-wide progress indicator; each call with true is paired with a
        /// later call with false in the commands below.
        /// </summary>
        private void Loading(bool isLoading)
        {
            if (isLoading)
                _shell.StartProgress();
            else
                _shell.StopProgress();
        }

        /// <summary>
        /// Per-tab flag that becomes true once a tab has been handled, so its data is requested at
        /// most once per popup.
        /// </summary>
        readonly Dictionary<ComparePopupMenuItem, bool> _loadingStatus;
        /// <summary>
        /// Switches the tab first so the view changes at once, then fetches data only if this tab
        /// has not been handled yet.
        /// </summary>
        private async Task SelectMenu(ComparePopupMenuItem selectedItem)
        {
            this.SelectedItem = selectedItem;

            if (!_loadingStatus[selectedItem])
            {
                IsBusy = true;

                // Club and Compare have no case here because Update fills them; if they are
                // selected before Update finishes, only IsBusy toggles.
                switch (selectedItem)
                {
                    case ComparePopupMenuItem.Squad:
                        await GetSquad();
                        break;

                    case ComparePopupMenuItem.League:
                        await GetLeague();
                        break;

                    case ComparePopupMenuItem.Matchday:
                        await GetMatches();
                        break;

                    case ComparePopupMenuItem.Goalscorers:
                        await GetGoalgetters();
                        break;
                }

                IsBusy = false;
            }

            // Marked as handled whatever the fetch returned, including an empty or non-OK
            // response, so selecting Squad twice calls GetSquad only once.
            _loadingStatus[selectedItem] = true;
        }

        /// <summary>
        /// Loads both clubs in sequence; GetMyClub must come second because it reads TeamData and
        /// TeamData.UserData, which GetClub sets and guards against null.
        /// </summary>
        public override async Task Update()
        {
            if (TeamId == Guid.Empty)
                return;

            await GetClub();
            await GetMyClub();

            // Marks the two tabs Update fills, keeping _loadingStatus consistent with the data
            // already shown.
            _loadingStatus[ComparePopupMenuItem.Club] = true;
            _loadingStatus[ComparePopupMenuItem.Compare] = true;
        }

        private async Task GetClub()
        {
            TeamData = (await _teamService.GetTeamInfo(TeamId)).TeamData;

            // Replaces a missing UserData with an empty instance so the Score, Rank and Created
            // reads below and in GetMyClub do not dereference null.
            if (TeamData.UserData == null)
                TeamData.UserData = new UserData();

            // N0 formats numbers with group separators and no decimals under the current culture,
            // so a market value of 1234567 shows as "1,234,567 €" with en-US settings.
            this.ClubInfo = new List<TextValueItem>
            {
                new TextValueItem { Text = "Strength".Translate(), Value = $"{TeamData.Strength:N0}" },
                new TextValueItem { Text = "Score".Translate(), Value = $"{TeamData.UserData.Score:N0}" },
                new TextValueItem { Text = "Origin".Translate(), Value = TeamData.CountryName, ImageName = "flag_" + TeamData.Country },
                new TextValueItem { Text = "League".Translate(), Value = TeamData.LeagueName },
                new TextValueItem { Text = "MarketValue".Translate(), Value = $"{TeamData.MarketValue:N0} €" },
                new TextValueItem { Text = "Fans".Translate(), Value = $"{TeamData.Fans:N0}" },
                new TextValueItem { Text = "Members".Translate(), Value = $"{TeamData.Members:N0}" },
                new TextValueItem { Text = "TeamMood".Translate(), Value = TeamData.TeamMood },
                new TextValueItem { Text = "Rank".Translate(), Value = TeamData.UserData.Rank },
                new TextValueItem { Text = "Foundation".Translate(), Value = TeamData.UserData.Created.ParseToDate().ToGTDateTimeString() },
                new TextValueItem { Text = "Matches".Translate(), Value = $"{TeamData.Matches:N0}" },
                new TextValueItem { Text = "WinRate".Translate(), Value = $"{TeamData.WinRate:N0}%" }
            };

            this.ClubName = TeamData.Name;
            this.Logo = TeamData.Logo;
            HomeTrikot = TeamData.HomeTrikot;
            AwayTrikot = TeamData.AwayTrikot;
        }

        /// <summary>
        /// Holds the squad after sorting, in the same order as the rows built from it.
        /// </summary>
        List<PlayerData> _players;
        private async Task GetSquad()
        {
            var response = await _squadService.GetTeamPlayers(TeamId);

            // A non-OK status leaves PlayerTableRows as it was; an OK status with no players
            // clears it.
            if (response.Status == ResponseStatus.OK)
            {
                if (response.Players == null || response.Players.Count == 0)
                {
                    this.PlayerTableRows = null;
                    return;
                }

                // Groups players by position order and, within a position, puts the strongest
                // first.
                this._players = response.Players.OrderBy(x => x.GetPositionOrder()).ThenByDescending(x => x.Strength).ToList();

                // A section header is added whenever the short position name differs from the
                // previous player's, so sorted players such as GK, GK, DF give: GK header, two
                // rows, DF header, one row.
                string prevPosition = string.Empty;
                var rows = new List<ITableRow>();
                foreach (var player in _players)
                {
                    string tacticName = player.GetShortPositionName();
                    if (prevPosition != tacticName)
                    {
                        prevPosition = tacticName;
                        rows.Add(new SectionRow { Name = tacticName });
                    }

                    // Talent above 8 is colored as positive, so 9 is highlighted and 8 is not.
                    TableRow row = new TableRow(
                        new AvatarCell(player.Country, player.Head),
                        new PlayerInfoCell(player.Name, player.Strength, 0, false, 0),
                        new TextCell(player.Age.ToString(), TableCellAlignment.Center),
                        new TextCell(player.Talent.ToString(), TableCellAlignment.Center, player.Talent > 8 ? TableCellColor.Positive : TableCellColor.Default)
                        );

                    rows.Add(row);
                }

                this.PlayerTableRows = rows;
            }
        }

        /// <summary>
        /// Requests the league table with Guid.Empty rather than TeamId and shows it sorted by the
        /// rules below.
        /// </summary>
        private async Task GetLeague()
        {
            var response = await _leagueService.GetLeagueTable(Guid.Empty);

            if (response == null)
            {
                LeagueTableRows = null;
                return;
            }

            var rows = new List<ITableRow>();
            // Orders by points, then goal difference, then strength, all descending; the array
            // index gives the displayed position.
            var teams = response.Teams.OrderByDescending(x => x.TotalPoints).ThenByDescending(x => x.GoalDifference).ThenByDescending(x => x.Strength).ToArray();
            // The header's match count comes from the first team in the unsorted response list and
            // is paired with today's date.
            rows.Add(new SectionRow { Name = "Matchday".Translate() + $"{response.Teams[0].TotalMatches} - {DateTime.Now.ToGTShortDateString()}", Alignment = TableCellAlignment.Center, Background = TableRowBackground.New });

            for (int i = 0; i < teams.Length; i++)
            {
                var team = teams[i];
                var teamColor = team.GetTeamColor();

                // The first Mount teams stay New, the last Dismount teams become Inactive, and the
                // rest are Default; with 10 teams, Mount 2 and Dismount 3, indices 0–1 are New,
                // 2–6 Default and 7–9 Inactive, and Inactive wins where the two ranges overlap.
                TableRowBackground background = TableRowBackground.New;
                if (i >= teams.Length - response.Dismount)
                    background = TableRowBackground.Inactive;
                else if (i >= response.Mount)
                    background = TableRowBackground.Default;

                // Wins, draws and losses are each shown as the sum of home and away counts.
                rows.Add(new TableRow(
                    new TextCell($"{i + 1}", TableCellAlignment.Center, teamColor),
                    new ImageCell("flag_" + team.Country),
                    new ImageCell(team.Logo + "_normal"),
                    new TeamInfoCell(team.Name, team.Strength, "wappen01_normal"),
                    new TextCell($"{team.Wins.Home + team.Wins.Away}", TableCellAlignment.Center, teamColor),
                    new TextCell($"{team.Draws.Home + team.Draws.Away}", TableCellAlignment.Center, teamColor),
                    new TextCell($"{team.Losses.Home + team.Losses.Away}", TableCellAlignment.Center, teamColor),
                    new TextCell($"{team.TotalPoints}", TableCellAlignment.Center, teamColor))
                    { Background = background }
                    );
            }

            LeagueTableRows = rows;
        }

        /// <summary>
        /// Requests the fixtures with Guid.Empty; when the response is null or has no matches,
        /// MatchesTableRows keeps its previous value instead of being cleared.
        /// </summary>
        private async Task GetMatches()
        {
            var response = await _leagueService.GetMatches(Guid.Empty);

            if (response != null && response.Matches != null && response.Matches.Count > 0)
            {
                var rows = new List<ITableRow>();
                // GroupBy keeps the order in which dates first appear, and weekIndex numbers those
                // groups 1, 2, 3 in that order, not by the date values.
                var groupMatches = response.Matches.GroupBy(x => x.Date);

                int weekIndex = 1;
                foreach (var matches in groupMatches)
                {
                    rows.Add(new SectionRow { Name = "Matchday".Translate() + $" {weekIndex} - {matches.Key.ParseToDate().ToGTDateTimeString()}", Alignment = TableCellAlignment.Center });

                    foreach (var match in matches)
                    {
                        var color = match.GetTeamColor();

                        rows.Add(new TableRow(
                            new ImageCell(match.HomeLogo + "_normal"),
                            new TextCell(match.HomeName, TableCellAlignment.Left, color),
                            new TextCell(match.GetMatchScore(), TableCellAlignment.Center, color, TableCellFontSize.Large),
                            new TextCell(match.AwayName, TableCellAlignment.Right, color),
                            new ImageCell(match.AwayLogo + "_normal")
                            )
                        );
                    }

                    weekIndex++;
                }

                MatchesTableRows = rows;
            }
        }

        /// <summary>
        /// Requests top scorers with Guid.Empty and clears the rows when nothing comes back.
        /// </summary>
        private async Task GetGoalgetters()
        {
            var response = await _leagueService.GetGoalGetters(Guid.Empty);

            if (response == null || response.Players == null || response.Players.Count == 0)
            {
                GoalGettersTableRows = null;
                return;
            }

            var rows = new List<ITableRow>();
            // OrderByDescending is stable, so players with equal goals keep the response order and
            // still get consecutive rank numbers from i + 1.
            var players = response.Players.OrderByDescending(x => x.Goals).ToArray();

            for (int i = 0; i < players.Length; i++)
            {
                var player = players[i];
                var playerColor = player.GetPlayerColor();

                rows.Add(TableRow.Create(
                    new TextCell($"{(i + 1)}", TableCellAlignment.Center, playerColor),
                    new AvatarCell(player.Country, player.Head),
                    new TextCell(player.Name, TableCellAlignment.Left, playerColor),
                    new TextCell(player.TeamName, TableCellAlignment.Center, playerColor),
                    new TextCell($"{player.Goals}", TableCellAlignment.Center, playerColor)
                    ));
            }

            GoalGettersTableRows = rows;
        }

        /// <summary>
        /// Reads TeamData, so it must run after GetClub; the UserData guard applied there covers
        /// only the viewed club.
        /// </summary>
        private async Task GetMyClub()
        {
            MyTeamData = (await _teamService.GetMyTeamInfo()).TeamData;

            // The TeamMood row compares the numeric Mood values and the Rank row compares Score,
            // and the two flags mark which side is higher; the other rows pass only the two
            // values.
            ForeignInfo = new List<TextTwoValuesItem>
            {
                new TextTwoValuesItem("Strength".Translate(), TeamData.Strength, MyTeamData.Strength),
                new TextTwoValuesItem("Points".Translate(), TeamData.UserData.Score, MyTeamData.UserData.Score),
                new TextTwoValuesItem("MarketValue".Translate(), TeamData.MarketValue, MyTeamData.MarketValue, " €"),
                new TextTwoValuesItem("Fans".Translate(), TeamData.Fans, MyTeamData.Fans),
                new TextTwoValuesItem("Members".Translate(), TeamData.Members, MyTeamData.Members),
                new TextTwoValuesItem("TeamMood".Translate(), TeamData.TeamMood, MyTeamData.TeamMood, TeamData.Mood > MyTeamData.Mood, MyTeamData.Mood > TeamData.Mood),
                new TextTwoValuesItem("Rank".Translate(), TeamData.UserData.Rank, MyTeamData.UserData.Rank, TeamData.UserData.Score > MyTeamData.UserData.Score, MyTeamData.UserData.Score > TeamData.UserData.Score),
                new TextTwoValuesItem("Foundation".Translate(), TeamData.UserData.Created.ParseToDate(), MyTeamData.UserData.Created.ParseToDate()),
                new TextTwoValuesItem("Matches".Translate(), TeamData.Matches, MyTeamData.Matches),
                new TextTwoValuesItem("WinRate".Translate(), TeamData.WinRate, MyTeamData.WinRate, "%")
            };

            MyClubName = MyTeamData.Name;
            MyLogo = MyTeamData.Logo;
        }

        /// <summary>
        /// Calls Like when not yet friends and Unlike otherwise, and flips IsFriends only on an OK
        /// response.
        /// </summary>
        private async Task LikeUnlike()
        {
            if (TeamId == Guid.Empty)
                return;

            Loading(true);

            ResponseObject response;
            if (!IsFriends)
                response = await _friendsService.Like(TeamId);
            else
                response = await _friendsService.Unlike(TeamId);

            if (response.Status == ResponseStatus.OK)
                IsFriends = !IsFriends;

            Loading(false);
        }

        /// <summary>
        /// Asks for confirmation with the club name inserted into the translated text; answering no
        /// returns before any request or progress indicator.
        /// </summary>
        private async Task SendChallange()
        {
            if (TeamId == Guid.Empty)
                return;

            if (!await _popupService.ShowYesNoMessageAsync("FriendlyMatch".Translate(), string.Format("CompareChallengeClub".Translate(), ClubName), Character.Coach))
                return;

            Loading(true);

            var response = await _friendsService.SendChallenge(TeamId);

            if (response.Status == ResponseStatus.OK)
                IsChallangeSended = true;

            Loading(false);
        }
    }
}
