/*
 * Drives the club screen: Init loads the child view models, mail, accomplishments and the chat
 * view model, then Update copies the extended team info into bindable properties for the info
 * grid, season label and match panel. Mail is held twice: as the raw _mailsData list and as the
 * table rows in Mails, which UpdateMailsList rebuilds after each change. MailDetailsViewModel
 * reads and edits that list through GetMail, GetIndexOfMail, ReadEmail and DeleteLocalEmail. A
 * five-minute timer re-fetches mail and tries the daily reward, and is paused while a fetch runs.
 * The inherited countdown re-renders the match status as kick-off nears.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Timers;
using Xamarin.Essentials;

namespace GALBERIX.Core
{
    /// <summary>
    /// Represents the Club screen of the app
    /// </summary>
    public class ClubViewModel : TimerViewModel
    {
        /// <summary>
        /// Preferences key that holds the UTC date of the last daily reward attempt;
        /// RefreshDailyReward compares it with today.
        /// </summary>
        private const string _dailyRewrdLastDateKey = "daily_reward_last_date";

        // 5 min
        private const long _refreshTimeOut = 300000;

        private readonly INewTeamService _teamService;

        #region Properties

        /// <summary>
        /// Rows of the mail table, one per entry of _mailsData and in the same order, so a row
        /// index is also an index into _mailsData.
        /// </summary>
        private List<ITableRow> _mails;
        /// <summary>
        /// The list of mails
        /// </summary>
        public List<ITableRow> Mails
        {
            get => _mails;
            set { Set(ref _mails, value); }
        }

        private List<AccomplishmentData> _accomplishments;
        /// <summary>
        /// The accomplishments of the team
        /// </summary>
        public List<AccomplishmentData> Accomplishments
        {
            get => _accomplishments;
            set { Set(ref _accomplishments, value); }
        }

        private List<ClubNews> _clubNews;
        /// <summary>
        /// The club's news
        /// </summary>
        public List<ClubNews> ClubNews
        {
            get => _clubNews;
            set { Set(ref _clubNews, value); }
        }

        private List<TextValueItem> _clubInfo;
        /// <summary>
        /// The list of club info and values
        /// </summary>
        public List<TextValueItem> ClubInfo
        {
            get => _clubInfo;
            set { Set(ref _clubInfo, value); }
        }

        private ExtendedTeamData _teamData;
        /// <summary>
        /// The extended data of the team
        /// </summary>
        public ExtendedTeamData TeamData
        {
            get => _teamData;
            set { Set(ref _teamData, value); }
        }

        private string _clubName;
        /// <summary>
        /// The name of the club
        /// </summary>
        public string ClubName
        {
            get => _clubName;
            set { Set(ref _clubName, value); }
        }

        private string _seasonInfo;
        /// <summary>
        /// The season info label
        /// </summary>
        public string SeasonInfo
        {
            get => _seasonInfo;
            set { Set(ref _seasonInfo, value); }
        }

        /// <summary>
        /// Starts at 1, the lowest level GetStadiumLevelBySize returns, until Update sets the real
        /// value.
        /// </summary>
        private int _stadiumLevel = 1;
        /// <summary>
        /// The level of the stadium
        /// </summary>
        public int StadiumLevel
        {
            get => _stadiumLevel;
            set { Set(ref _stadiumLevel, value); }
        }

        private MatchData _lastMatch;
        /// <summary>
        /// The last match data
        /// </summary>
        public MatchData LastMatch
        {
            get => _lastMatch;
            set { Set(ref _lastMatch, value); }
        }

        private MatchData _nextMatch;
        /// <summary>
        /// The next match data
        /// </summary>
        public MatchData NextMatch
        {
            get => _nextMatch;
            set { Set(ref _nextMatch, value); }
        }

        /// <summary>
        /// Chooses whether UpdateMatchInfo shows NextMatch (true) or LastMatch (false); Init sets
        /// it to true.
        /// </summary>
        private bool _isNextMatchSelected;
        /// <summary>
        /// Is the next match selected
        /// </summary>
        public bool IsNextMatchSelected
        {
            get => _isNextMatchSelected;
            set { Set(ref _isNextMatchSelected, value); }
        }

        private string _matchStatus;
        /// <summary>
        /// The match status
        /// </summary>
        public string MatchStatus
        {
            get => _matchStatus;
            set { Set(ref _matchStatus, value); }
        }

        /// <summary>
        /// Normally the local kick-off time, but GetMatchStatus overwrites it with a minutes-left
        /// text in the last hour before kick-off.
        /// </summary>
        private string _matchDate;
        /// <summary>
        /// The match date
        /// </summary>
        public string MatchDate
        {
            get => _matchDate;
            set { Set(ref _matchDate, value); }
        }

        private string _homeTeamName;
        /// <summary>
        /// The name of the home team
        /// </summary>
        public string HomeTeamName
        {
            get => _homeTeamName;
            set { Set(ref _homeTeamName, value); }
        }

        private string _awayTeamName;
        /// <summary>
        /// The name of the away team
        /// </summary>
        public string AwayTeamName
        {
            get => _awayTeamName;
            set { Set(ref _awayTeamName, value); }
        }

        /// <summary>
        /// Set by GetMatchStatus and true only for a finished match that has both scores.
        /// </summary>
        private bool _showScore;
        /// <summary>
        /// Show the match score
        /// </summary>
        public bool ShowScore
        {
            get => _showScore;
            set { Set(ref _showScore, value); }
        }

        private int _newMails;
        /// <summary>
        /// The number of new mails 
        /// </summary>
        public int NewMails
        {
            get => _newMails;
            set { Set(ref _newMails, value); }
        }

        /// <summary>
        /// Signed flags of the two sponsor slots, changed only through UpdateSponsor; both start
        /// false, and SponsorsCount stays 0 until the first UpdateSponsor call recomputes it.
        /// </summary>
        private bool _mainSponsorSigned;
        private bool _secondarySponsorSigned;
        private int _sponsorsCount;
        public int SponsorsCount
        {
            get => _sponsorsCount;
            set { Set(ref _sponsorsCount, value); }
        }

        /// <summary>
        /// The header of the mails
        /// </summary>
        public HeaderRow MailsHeader => new HeaderRow(
            new HeaderCell("Date".Translate(), 15, TableCellAlignment.Left),
            new HeaderCell("Sender".Translate(), 17, TableCellAlignment.Left),
            new HeaderCell("Subject".Translate(), 30, TableCellAlignment.Left)
            );

        #endregion Properties

        #region Commands

        /// <summary>
        /// Select next match
        /// </summary>
        public System.Windows.Input.ICommand ShowNextMatchCommand { get; }

        /// <summary>
        /// Select last match
        /// </summary>
        public System.Windows.Input.ICommand ShowLastMatchCommand { get; }

        /// <summary>
        /// Shirts and emblems open equipment tabs 0 and 2, mail selection takes a MailData
        /// parameter, compare opens a popup for the next opponent, and lineup opens the formation
        /// screen.
        /// </summary>
        public System.Windows.Input.ICommand ShowShirtsCommand { get; }
        public System.Windows.Input.ICommand ShowEmblemsCommand { get; }
        public System.Windows.Input.ICommand SelectMailCommand { get; }
        public System.Windows.Input.ICommand ShowCompareCommand { get; }
        public System.Windows.Input.ICommand ShowLineupCommand { get; }

        #endregion Commands

        /// <summary>
        /// Raises Elapsed on a thread-pool thread; it is created stopped and is first started by
        /// RefreshMails during Init.
        /// </summary>
        private readonly Timer _refreshTimer;

        public ClubViewModel(INewTeamService teamService)
        {
            _teamService = teamService;

            ShowNextMatchCommand = new Command(ShowNextMatch);
            ShowLastMatchCommand = new Command(ShowLastMatch);
            SelectMailCommand = new Command<MailData>(SelectMail);
            ShowShirtsCommand = new Command(OpenShirts);
            ShowEmblemsCommand = new Command(OpenEmblems);
            ShowCompareCommand = new AsyncCommand(ShowComparePopup);
            ShowLineupCommand = new Command(ShowLineup);

            _refreshTimer = new Timer(_refreshTimeOut);
            _refreshTimer.Elapsed += OnRefreshTimerTick;

            // Create context menu
            ShellViewModel.SetContextMenuImage(ScreenIdentifier.Club, 0, "menu_team");
            // Menu index 0 carries the rename action and index 2 the three mail actions, each
            // index with its own image.
            ShellViewModel.AddContextMenuItem(ScreenIdentifier.Club, 0, "ChangeClubName".Translate(), new AsyncCommand(ChangeClubName));
            ShellViewModel.SetContextMenuImage(ScreenIdentifier.Club, 2, "trashcan");
            ShellViewModel.AddContextMenuItem(ScreenIdentifier.Club, 2, "Refresh".Translate(), new AsyncCommand(ManuallyRefreshMails));
            ShellViewModel.AddContextMenuItem(ScreenIdentifier.Club, 2, "MarkRead".Translate(), new AsyncCommand(MarkAllAsRead));
            ShellViewModel.AddContextMenuItem(ScreenIdentifier.Club, 2, "DeleteRead".Translate(), new AsyncCommand(DeleteAllRead));

            // Registers SponsorsViewModel as a child; Init initialises it through
            // InitChildViewModels before any mail is loaded.
            AddChildViewModel<SponsorsViewModel>();
        }

        /// <summary>
        /// Runs on the timer's thread. Without internet the tick is skipped, and the still-running
        /// timer tries again five minutes later. Otherwise the timer is stopped so ticks cannot
        /// pile up while RefreshAll works on the main thread; RefreshAll, or the RefreshMails call
        /// inside it, starts the timer again.
        /// </summary>
        private void OnRefreshTimerTick(object sender, ElapsedEventArgs e)
        {
            if (!Connectivity.NetworkAccess.HasFlag(NetworkAccess.Internet))
            {
                return;
            }

            _refreshTimer.Stop();
            MainThread.BeginInvokeOnMainThread(() => RefreshAll().FireAndForgetSafeAsync());
        }

        /// <summary>
        /// Order matters: child view models and mail come first, and Update runs last because it
        /// clears the busy state, hides the loading screen and continues the tutorial. IsBusy is
        /// reset even if a step throws, but ShowNextMatch and the tutorial init run only when every
        /// step succeeds.
        /// </summary>
        public override async Task Init()
        {
            IsBusy = true;
            try
            {
                await InitChildViewModels();
                await RefreshMails();
                await RefreshAccomplishments();

                _chatViewModel = ComponentFactory.Resolve<ChatViewModel>();
                await _chatViewModel.Init();
                await Update();
            }
            finally
            {
                IsBusy = false;
            }
            // Selects the next match by default; Update has already filled NextMatch, so this
            // shows its data.
            ShowNextMatch();
            TutorialManager.Instance.Init();
        }

        private void OpenShirts()
        {
            NavigationService.NavigateTo(ScreenIdentifier.Equipment, 0);
        }
        private void OpenEmblems()
        {
            NavigationService.NavigateTo(ScreenIdentifier.Equipment, 2);
        }

        /// <summary>
        /// Reloads the team snapshot and refreshes every derived property; Init calls it, and so
        /// does a successful rename.
        /// </summary>
        public override async Task Update()
        {
            Title = "Club".Translate();

            var extendedTeamData = await _teamService.GetMyTeamExtendedInfo();
            // Passes the season start to the notification helper and reports the user as not
            // inactive.
            NotificationHelper.Instance.UpdateNewSeason(extendedTeamData.SeasonStartDate);
            NotificationHelper.Instance.UpdateInactivity(false);

            TeamData = extendedTeamData.TeamData;
            ClubNews = extendedTeamData.News;

            StadiumLevel = GetStadiumLevelBySize(TeamData.StadiumSize);

            // Values are formatted for display here; N0 rounds to a whole number with group
            // separators, so 12345.6 becomes 12,346 in an English culture.
            ClubInfo = new List<TextValueItem>
            {
                // Left
                new TextValueItem
                {
                    Text = "Foundation".Translate(),
                    Value = TeamData.UserData.Created.ParseToDate().ToGTDateTimeString()
                },
                new TextValueItem
                {
                    Text = "Origin".Translate(),
                    Value = TeamData.CountryName,
                    ImageName = "flag_" + TeamData.Country
                },
                new TextValueItem
                {
                    Text = "Rank".Translate(),
                    Value = TeamData.UserData.Rank
                },
                new TextValueItem
                {
                    Text = "Score".Translate(),
                    Value = string.Format("{0:N0}", TeamData.UserData.Score)
                },
                new TextValueItem
                {
                    Text = "League".Translate(),
                    Value = TeamData.LeagueName
                },
                new TextValueItem
                {
                    Text = "Position".Translate(),
                    Value = TeamData.LeaguePosition.ToString()
                },
                new TextValueItem
                {
                    Text = "MarketValue".Translate(),
                    Value = string.Format("{0:N0} €", TeamData.MarketValue)
                },

                new TextValueItem
                {
                    Text = "TeamMood".Translate(),
                    Value = TeamData.TeamMood ?? string.Empty
                },

                // Right
                new TextValueItem
                {
                    Text = "Players".Translate(),
                    Value = string.Format("{0:N0}", TeamData.PlayersCount)
                },
                new TextValueItem
                {
                    Text = "Members".Translate(),
                    Value = string.Format("{0:N0}", TeamData.Members)
                },
                new TextValueItem
                {
                    Text = "Fans".Translate(),
                    Value = string.Format("{0:N0}", TeamData.Fans)
                },
                new TextValueItem
                {
                    Text = "Matches".Translate(),
                    Value = string.Format("{0:N0}", TeamData.Matches)
                },
                new TextValueItem
                {
                    Text = "TotalWins".Translate(),
                    Value = string.Format("{0:N0}", TeamData.Wins)
                },
                new TextValueItem
                {
                    Text = "TotalDefeats".Translate(),
                    Value = string.Format("{0:N0}", TeamData.Losses)
                },
                new TextValueItem
                {
                    Text = "WinRate".Translate(),
                    Value = string.Format("{0:N0}%", TeamData.WinRate)
                },
                new TextValueItem
                {
                    Text = "BiggestWin".Translate(),
                    Value = TeamData.BestVictory
                },
                new TextValueItem
                {
                    Text = "BiggestDefeat".Translate(),
                    Value = TeamData.WorstDefeat
                },
            };

            ClubName = TeamData.Name;
            // The translated SeasonInfo text takes the season as {0} and the matchday as {1}.
            SeasonInfo = string.Format("SeasonInfo".Translate(), extendedTeamData.Season, extendedTeamData.Matchday);

            LastMatch = extendedTeamData.LastMatch;
            NextMatch = extendedTeamData.NextMatch;
            // Server price for a rename; it replaces the default of 500 that ChangeClubName uses.
            _changeNameCost = extendedTeamData.RenameTeamCost;

            // Recomputes the match panel for whichever match is selected, since both matches may
            // have changed.
            UpdateMatchInfo();

            // Refresh interval of the inherited countdown that drives OnTimerRefresh.
            RefreshInterval = 30000; // 30 seconds

            // Without a next match, no new countdown target is set.
            if (NextMatch != null)
            {
                SetEndDate(NextMatch.Date.ParseToDate());
            }

            IsBusy = false;
            ComponentFactory.Resolve<IShell>().StopProgress();

            ShellViewModel.IsLoadingScreenVisisble = false;
            TutorialManager.Instance.Continue();

            // The daily reward is not claimed during the tutorial; RefreshAll skips it the same
            // way on timer ticks.
            if (!TutorialManager.Instance.InProgress)
            {
                await RefreshDailyReward();
            }
        }

        /// <summary>
        /// Menu action that shows the busy state around a plain mail refresh; the daily reward is
        /// not checked here.
        /// </summary>
        private async Task ManuallyRefreshMails()
        {
            IsBusy = true;
            await RefreshMails();
            IsBusy = false;
        }

        /// <summary>
        /// Timer path. During the tutorial nothing is fetched, but the timer is restarted so the
        /// next tick tries again. Otherwise RefreshMails restarts the timer in its finally block
        /// before the daily reward is checked.
        /// </summary>
        private async Task RefreshAll()
        {
            if (TutorialManager.Instance.InProgress)
            {
                _refreshTimer.Start();
                return;
            }

            await RefreshMails();
            await RefreshDailyReward();
        }

        private async Task RefreshMails()
        {
            // Stopped during the fetch so a tick cannot start an overlapping refresh. It is
            // restarted in finally even when GetMyMail throws, so polling resumes after a failed
            // request.
            _refreshTimer.Stop();
            try
            {
                _mailsData = (await _teamService.GetMyMail()).Mails;
                UpdateMailsList();
            }
            finally
            {
                _refreshTimer.Start();
            }
        }

        private async Task RefreshDailyReward()
        {
            // A missing key defaults to yesterday, so a first launch passes the check. For
            // example, a stored value equal to today's UTC date returns early, while yesterday's
            // date continues.
            var lastDailyRewardDate = Preferences.Get(_dailyRewrdLastDateKey, DateTime.UtcNow.Date.AddDays(-1));
            if (lastDailyRewardDate >= DateTime.UtcNow.Date)
            {
                return;
            }

            // Written before the claim, so each UTC day gets at most one claim attempt, even when
            // the request fails or returns zero.
            Preferences.Set(_dailyRewrdLastDateKey, DateTime.UtcNow.Date);

            var userService = ComponentFactory.Resolve<IUserService>();
            var reward = await userService.ClaimDailyReward();
            // Zero or negative means nothing was granted, so there is no resource update and no
            // notification.
            if (reward <= 0)
            {
                return;
            }

            // Reloads resources so the new star balance is in place before the notification is
            // shown.
            await ResourceService.UpdateAsync();

            var message = new NotificationData(
                string.Empty,
                string.Empty,
                string.Format("DailyLoginMessage".Translate(), reward),
                "balance_star");

            ComponentFactory.Resolve<IShell>().ShowNotification(message);
        }

        private async Task RefreshAccomplishments()
        {
            var accomplishmentResponse = await _teamService.GetMyAccomplishments();

            // Rest of translations are not containing "{0}" , so Replace will do nothing with it
            foreach (var item in accomplishmentResponse.Accomplishments)
            {
                // Turns the marker into a line break, so a name such as "First{0}Win" is shown on
                // two lines.
                item.Name = item.Name.Replace("{0}", Environment.NewLine);
            }

            Accomplishments = accomplishmentResponse.Accomplishments;
        }

        #region Match

        /// <summary>
        /// Both arguments are ignored; the panel is recomputed from the current clock.
        /// </summary>
        protected override void OnTimerRefresh(TimeSpan timeLeft, bool isFininshed)
        {
            UpdateMatchInfo();
        }

        private void ShowNextMatch()
        {
            IsNextMatchSelected = true;
            UpdateMatchInfo();
        }

        private void ShowLastMatch()
        {
            IsNextMatchSelected = false;
            UpdateMatchInfo();
        }

        /// <summary>
        /// MatchDate must be set before GetMatchStatus, because inside the last hour GetMatchStatus
        /// overwrites it with the minutes left; reversing these lines would lose that text. With no
        /// match selected, all text fields become empty and the status shows the schedule label.
        /// </summary>
        private void UpdateMatchInfo()
        {
            var matchData = IsNextMatchSelected ? NextMatch : LastMatch;
            MatchDate = matchData?.Date.ParseToDate().ToLocalTime().ToGTDateTimeString() ?? string.Empty;
            MatchStatus = GetMatchStatus(matchData);
            HomeTeamName = matchData?.HomeName ?? string.Empty;
            AwayTeamName = matchData?.AwayName ?? string.Empty;
        }

        /// <summary>
        /// Maps seats to a level from 1 to 5: up to 5000 is 1, up to 15000 is 2, up to 30000 is 3,
        /// up to 50000 is 4, and anything above is 5. For example, 12000 seats fail the first test
        /// and pass the second, giving 2, while 50001 falls through to 5.
        /// </summary>
        private int GetStadiumLevelBySize(int stadiumSize)
        {
            if (stadiumSize <= 5000)
            {
                return 1;
            }
            if (stadiumSize > 5000 && stadiumSize <= 15000)
            {
                return 2;
            }
            if (stadiumSize > 15000 && stadiumSize <= 30000)
            {
                return 3;
            }
            if (stadiumSize > 30000 && stadiumSize <= 50000)
            {
                return 4;
            }

            return 5;
        }

        /// <summary>
        /// Chooses the status text by the time relative to kick-off; as a side effect it sets
        /// ShowScore and, in the last hour, MatchDate.
        /// </summary>
        private string GetMatchStatus(MatchData matchData)
        {
            ShowScore = false;

            if (matchData == null)
            {
                return "MatchesSchedule".Translate();
            }

            var now = DateTime.UtcNow;
            var startDate = matchData.Date.ParseToDate();
            // More than an hour ahead, only the kick-off label is shown and MatchDate keeps the
            // date.
            if (startDate.AddMinutes(-60) > now)
            {
                return "KickOffAt".Translate();
            }

            if (startDate > now)
            {
                // The cast truncates, so 42.7 minutes left shows as 42.
                var timeLeft = (int)(startDate - now).TotalMinutes;
                MatchDate = string.Format("InMinutes".Translate(), timeLeft);
                return "KickOff".Translate();
            }

            // Live from kick-off until Settings.MatchFullTimeMinutes later.
            if (startDate.AddMinutes(Settings.MatchFullTimeMinutes) > now)
            {
                return "Live".Translate();
            }

            // Past full time, a score of -1 on either side means there is no result yet.
            if (matchData.HomeScore == -1 || matchData.AwayScore == -1)
            {
                return "MatchDelayed".Translate();
            }

            ShowScore = true;
            return $"{matchData.HomeScore} : {matchData.AwayScore}";
        }

        #endregion

        #region Mails

        /// <summary>
        /// Raw mail list from the server; it is null until the first RefreshMails completes, and
        /// only GetIndexOfMail checks for null.
        /// </summary>
        private List<MailData> _mailsData;
        private ChatViewModel _chatViewModel;

        /// <summary>
        /// The detail view model gets the mail before navigation, and the mail is marked read
        /// afterwards.
        /// </summary>
        private void SelectMail(MailData mail)
        {
            var viewModel = ComponentFactory.Resolve<MailDetailsViewModel>();
            viewModel.SelectedMail = mail;
            ComponentFactory.Resolve<INavigationService>()
                            .NavigateTo(ScreenIdentifier.Club_MailDetails);

            ReadEmail(mail);
        }

        /// <summary>
        /// Also called by MailDetailsViewModel when paging. Read mail is ignored; for new mail the
        /// server call runs without being awaited.
        /// </summary>
        public void ReadEmail(MailData mail)
        {
            if (!mail.IsNew)
            {
                return;
            }

            MarkMailAsRead(mail).FireAndForgetSafeAsync();
        }

        /// <summary>
        /// The local flag and row colour change only after the server call returns; if MarkAsRead
        /// throws, IsNew stays true.
        /// </summary>
        private async Task MarkMailAsRead(MailData mail)
        {
            await _teamService.MarkAsRead(mail.Id);

            mail.IsNew = false;
            UpdateMailsList();
        }

        /// <summary>
        /// Server first; then every local mail is flagged read and the table is rebuilt once,
        /// without a re-fetch.
        /// </summary>
        private async Task MarkAllAsRead()
        {
            IsBusy = true;
            await _teamService.MarkAllAsRead();

            foreach (var mail in _mailsData)
            {
                mail.IsNew = false;
            }

            UpdateMailsList();
            IsBusy = false;
        }

        /// <summary>
        /// Unlike MarkAllAsRead, this does not remove read mail locally; the list is re-fetched
        /// from the server instead.
        /// </summary>
        private async Task DeleteAllRead()
        {
            var shell = ComponentFactory.Resolve<IShell>();
            shell.StartProgress();

            await _teamService.DeleteAllRead();
            await RefreshMails();

            shell.StopProgress();
        }

        /// <summary>
        /// Removes the mail from the local list only; MailDetailsViewModel calls it after the
        /// server delete returns. A mail not in the list leaves it unchanged, but the table is
        /// still rebuilt.
        /// </summary>
        public void DeleteLocalEmail(MailData mail)
        {
            IsBusy = true;
            _mailsData.Remove(mail);
            UpdateMailsList();
            IsBusy = false;
        }

        /// <summary>
        /// No bounds check here; MailDetailsViewModel checks the index with CanMoveTo first.
        /// </summary>
        public MailData GetMail(int index)
        {
            return _mailsData[index];
        }

        /// <summary>
        /// Returns -1 both when the mail is absent and before any mail has loaded.
        /// </summary>
        public int GetIndexOfMail(MailData mail)
        {
            return _mailsData?.IndexOf(mail) ?? -1;
        }

        /// <summary>
        /// Rebuilds every row from _mailsData and recounts unread mail. A new list is assigned, so
        /// the Mails setter receives a different reference. Each row carries SelectMailCommand with
        /// its mail as the parameter.
        /// </summary>
        private void UpdateMailsList()
        {
            var list = new List<ITableRow>();
            var newMails = 0;

            foreach (var mail in _mailsData)
            {
                list.Add(new TableRow(
                    new TextCell(mail.Date.ParseToDate().ToGTDateTimeString(), TableCellAlignment.Left, GetColor(mail)),
                    new TextCell(mail.Sender, TableCellAlignment.Left, GetColor(mail)),
                    new TextCell(mail.Subject, TableCellAlignment.Left, GetColor(mail))
                    )
                {
                    Command = SelectMailCommand,
                    CommandParameter = mail
                });

                if (mail.IsNew)
                {
                    newMails++;
                }
            }

            Mails = list;
            NewMails = newMails;
        }

        private TableCellColor GetColor(MailData mail)
        {
            // Unread mail uses the default colour and read mail the accent colour.
            return mail.IsNew ? TableCellColor.Default : TableCellColor.Accent;
        }

        #endregion Mails

        #region Rename

        /// <summary>
        /// Default rename price until Update loads the server value.
        /// </summary>
        private int _changeNameCost = 500;

        /// <summary>
        /// Stars are spent after the popup is confirmed and before the server rename. Each earlier
        /// exit returns without further action, and only an OK status reloads the club data so the
        /// new name appears.
        /// </summary>
        private async Task ChangeClubName()
        {
            var rename = new EntryPopupViewModel
            {
                Title = "ChangeClubName".Translate(),
                ConfirmButtonTitle = "Change".Translate(),
                Message = "ChangeClubNameDescription".Translate(),
                IsButtonPremium = true,
                PriceValue = _changeNameCost,
            };

            var result = await PopupService.ShowPopupAsync(rename);
            if (result != PopupResult.Done)
            {
                return;
            }

            if (!await ResourceService.SpentGTStars(_changeNameCost, null, null, Character.Coach))
            {
                return;
            }

            IsBusy = true;

            var status = await _teamService.ChangeTeamName(rename.EnteredText);
            if (status.Status != ResponseStatus.OK)
            {
                IsBusy = false;
                return;
            }

            await Update();
            IsBusy = false;
        }

        #endregion Rename

        /// <summary>
        /// Requires a next match, because the popup compares against that match's opponent team id.
        /// </summary>
        private async Task ShowComparePopup()
        {
            if (NextMatch == null)
            {
                return;
            }

            var compare = new ComparePopupViewModel(false) { TeamId = NextMatch.OpponentTeamId };
            await PopupService.ShowPopupAsync(compare);
        }

        /// <summary>
        /// Does nothing without a next match or with an empty match id; otherwise it sets the match
        /// id and friendly flag on the lineup view model before navigating.
        /// </summary>
        private void ShowLineup()
        {
            if (NextMatch == null || NextMatch.Id == Guid.Empty)
            {
                return;
            }

            var viewModel = ComponentFactory.Resolve<LineupFormationViewModel>();
            viewModel.MatchId = NextMatch.Id;
            viewModel.IsFriendly = NextMatch.IsFriendly;
            NavigationService.NavigateTo(ScreenIdentifier.Lineup_Formation);
        }

        /// <summary>
        /// Records one slot's signed state and recounts the unsigned slots. For example, main
        /// signed and secondary not gives 0 + 1 = 1, and both signed gives 0.
        /// </summary>
        public void UpdateSponsor(bool isMain, bool isSigned)
        {
            if (isMain)
            {
                _mainSponsorSigned = isSigned;
            }
            else
            {
                _secondarySponsorSigned = isSigned;
            }
            
            SponsorsCount = (!_mainSponsorSigned ? 1 : 0) + (!_secondarySponsorSigned ? 1 : 0);
        }
    }
}
