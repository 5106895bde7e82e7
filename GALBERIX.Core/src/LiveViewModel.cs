/*
 * Plays a match report back as a live ticker. Update fetches the match details, decompresses and
 * deserializes the JSON report, and then calls RunTicker and GeneratePlayersList. RunTicker
 * assigns each event a second within its minute, fixes the kick-off and end times, and fills
 * MatchEvents with the events that are already due. Refresh runs right away and again from each
 * OnTimerRefresh; it reveals further report events as the wall clock passes them and updates Time
 * and Score. MatchEvents keeps the revealed events newest first, and its count is used as the
 * index of the next report event to show.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace GALBERIX.Core
{
    public class LiveViewModel : TimerViewModel
    {
        #region Fields
        
        private List<LivePlayersItem> _livePlayers;
        private MatchData _match;
        private MatchReportData _matchReport;        
        private string _score;
        private string _time;
        private List<MatchReportEntryData> _matchEvents;
        private bool _isWaitingVisible;

        private readonly ILiveService _liveService;

        /// <summary>
        /// Kick-off parsed from Match.Date, and kick-off plus _lastMinute; both are compared with
        /// DateTime.UtcNow.
        /// </summary>
        private DateTime _startDate;
        private DateTime _endDate;

        /// <summary>
        /// Minute of the last report event, read before the statistic event is shifted; it caps
        /// GetCurrentMinute and sets the end time.
        /// </summary>
        private int _lastMinute;
        
        #endregion

        #region Properties

        public List<LivePlayersItem> LivePlayers
        {
            get => _livePlayers;
            set => Set(ref _livePlayers, value);
        }

        public MatchData Match
        {
            get => _match;
            set => Set(ref _match, value);
        }

        public MatchReportData MatchReport
        {
            get => _matchReport;
            set => Set(ref _matchReport, value);
        }

        public string Score
        {
            get => _score;
            set => Set(ref _score, value);
        }

        public string Time
        {
            get => _time;
            set => Set(ref _time, value);
        }

        public List<MatchReportEntryData> MatchEvents
        {
            get => _matchEvents;
            set => Set(ref _matchEvents, value);
        }

        public bool IsWaitingVisible
        {
            get => _isWaitingVisible;
            set => Set(ref _isWaitingVisible, value);
        }

        #endregion

        #region Constructors
        public LiveViewModel(ILiveService liveService)
        {
            _liveService = liveService;
        }

        #endregion

        public override async Task Update()
        {
            IsBusy = true;

            Title = "Live".Translate();

            var response = await _liveService.GetMatchDetails(Guid.Empty);

            if (response.Status != ResponseStatus.OK)
            {
                IsBusy = false;
                return;
            }

            Match = response.Match;
            if (Match != null)
                Title = Match.HomeName + " vs " + Match.AwayName;

            // Any exception while decompressing or deserializing leaves MatchReport null, and
            // RunTicker and GeneratePlayersList then return early.
            try
            {
                MatchReport = JsonConvert.DeserializeObject<MatchReportData>(response.Report.Decompress());
            }
            catch (Exception)
            {
                MatchReport = null;
            }

            IsBusy = false;

            RunTicker();
            GeneratePlayersList();
        }

        private void GeneratePlayersList()
        {
            // Builds a one-based row label, for example index 0 with a player named Keeper and
            // shirt 7 gives "1 - Keeper (#7)". A shirt number of 0 drops the suffix, and a missing
            // player gives "3 - ..." at index 2.
            string getPlayerName(int index, LineUp player)
            {
                return string.Format("{0} - {1}", index + 1, player == null ? "..." : player.Name + (player.ShirtNr > 0 ? string.Format(" (#{0})", player.ShirtNr) : string.Empty) );
            }

            if (MatchReport == null || Match == null)
                return;

            // The first row is a header that shows the two team names in the accent color.
            var realList = new List<LivePlayersItem>()
            {
                new LivePlayersItem()
                {
                    HomePlayerName = Match.HomeName,
                    AwayPlayerName = Match.AwayName,
                    IsMainAwayPlayersRow = true,
                    IsMainHomePlayersRow = true,
                    HomeColor = TableCellColor.Accent,
                    AwayColor = TableCellColor.Accent
                }
            };

            var homeTeamLineUp = MatchReport.HomeLineUp ?? new List<LineUp>();
            var awayTeamLineUp = MatchReport.AwayLineUp ?? new List<LineUp>();

            // Runs to the length of the longer line-up, and the shorter side is padded with "..."
            // labels.
            for (int i = 0; i < Math.Max(homeTeamLineUp.Count, awayTeamLineUp.Count) ; i++)
            {
                var homePlayer = i < homeTeamLineUp.Count ? homeTeamLineUp[i] : null;
                var awayPlayer = i < awayTeamLineUp.Count ? awayTeamLineUp[i] : null;

                // Rows 0 to 10, the first eleven players, are flagged as main rows and the
                // remaining rows are not.
                var isMainPlayer = i < 11;

                realList.Add(new LivePlayersItem()
                {
                    HomePlayerName = getPlayerName(i, homePlayer),
                    AwayPlayerName = getPlayerName(i, awayPlayer),
                    IsMainHomePlayersRow = isMainPlayer,
                    IsMainAwayPlayersRow = isMainPlayer
                });
            }

            LivePlayers = realList;
        }

        private void RunTicker()
        {
            IsWaitingVisible = Match == null;

            // With no match, no report or no events, the method returns before the dates,
            // MatchEvents or the end date are set.
            if (Match == null || MatchReport == null || !MatchReport.MatchEvents.Any())
            {
                return;
            }

            // Events that share a minute are spread over that minute's seconds. The step budget is
            // 60 divided by the group size, so three events in minute 12 give a step of 20.
            // lastSecond restarts at 0 for each group, and each event after the report's very
            // first one gets the previous second plus GetRandom of that budget. Only the first
            // event of the first group keeps the Second it already had.
            var groups = MatchReport.MatchEvents.GroupBy(x => x.Minute);
            bool isFirst = false;
            foreach (var group in groups)
            {
                var maxTickPerGroup = 60 / group.Count();

                int lastSecond = 0;
                foreach (var entry in group)
                {
                    if (isFirst)
                    {
                        entry.Second = lastSecond + NumericExtention.GetRandom(maxTickPerGroup);
                        lastSecond = entry.Second;
                    }
                    else
                    {
                        isFirst = true;
                    }

                    // Events at minute 0 are shown without a minute label.
                    entry.IsMinuteVisible = entry.Minute > 0;
                }
            }

            _lastMinute = MatchReport.MatchEvents.Last().Minute;

            // The end event is fixed to second 59 of its minute. The last statistic event moves to
            // second 0 of the next minute with no label, so it appears only after the end.
            if (MatchReport.MatchEvents.Count > 1)
            {
                var endMatch = MatchReport.MatchEvents.LastOrDefault(x => x.Type == EventType.End);
                var statisticsMatch = MatchReport.MatchEvents.LastOrDefault(x => x.Type == EventType.Statistic);
                endMatch.Second = 59;
                statisticsMatch.Minute += 1;
                statisticsMatch.Second = 0;
                statisticsMatch.IsMinuteVisible = false;
            }

            _startDate = Match.Date.ParseToDate();
            _endDate = _startDate.AddMinutes(_lastMinute);

            var time = this.GetCurrentMinute();
            // Takes the events whose Minute - 1 is at or below the current minute, reversed so the
            // newest comes first. For example, 5 minutes after kick-off this shows events up to
            // minute 6, and before kick-off (-2) it shows none.
            MatchEvents = new List<MatchReportEntryData>(MatchReport.MatchEvents.Where(x => x.Minute - 1 <= time).Reverse());

            Refresh();
            SetEndDate(_endDate);
        }
        
        protected override void OnTimerRefresh(TimeSpan timeLeft, bool isFininshed)
        {
            Refresh();
        }

        private int GetCurrentMinute()
        {
            // Counts whole minutes since kick-off, capped at _lastMinute, so 12m30s gives 12.
            // Before kick-off it returns -2, which keeps even minute-0 events hidden because their
            // Minute - 1 is -1.
            return DateTime.UtcNow >= _startDate ? Math.Min(_lastMinute, (int)Math.Floor((DateTime.UtcNow - _startDate).TotalMinutes)) : - 2;
        }

        private void Refresh()
        {
            var time = GetCurrentMinute();

            var now = DateTime.UtcNow;
            var timeSpan = now - _startDate;
            // Time shows "match from" text once more than an hour has passed since the end, and
            // kick-off text before the start. During the match it shows elapsed mm:ss, such as
            // "12:05", and between the end and one hour later it shows "_lastMinute:00".
            if (now > _endDate.AddHours(1))
            {
                Time = GALBERIX.Core.StringExtension.Translate("MatchFrom") + " " + _startDate.ToGTDateTimeString();
            }
            else if (now < _startDate)
            {
                Time = GALBERIX.Core.StringExtension.Translate("KickOffAt") + " " + _startDate.ToGTDateTimeString();
            }
            else if (now < _endDate)
            {
                Time = string.Format("{0:00}:{1:00}", Math.Floor(timeSpan.TotalMinutes), timeSpan.Seconds);
            }
            else
            {
                Time = string.Format("{0}:00", _lastMinute);
            }

            // For example, 30 seconds before kick-off time becomes -1, which is exactly Minute - 1
            // for minute-0 events.
            if (now < _startDate && now > _startDate.AddMinutes(-1))
            {
                // First event need to be posted
                time = -1;
            }

            var len = MatchEvents.Count;

            // Walks the report from the first unrevealed index and stops at the first event that
            // is still in the future. That is an event whose Minute - 1 exceeds time, or one in
            // the same minute with a later Second than the elapsed seconds; at time 12 with 30
            // elapsed seconds, an event at minute 13 and second 40 stops the loop.
            for (var index = len; index < MatchReport.MatchEvents.Count; index++)
            {
                var item = MatchReport.MatchEvents[index];
                if (item.Minute - 1 > time || (item.Minute - 1 == time && item.Second > timeSpan.Seconds)) break;

                MatchEvents.Insert(0, item);
            }

            if (MatchEvents.Count > len)
            {
                //  Call the NotifyPropertyChanged on MatchEvents with new instance
                MatchEvents = MatchEvents.ToList();
            }

            var lastEvent = MatchEvents.FirstOrDefault();
            // The score comes from the newest revealed event's goal counts, and it is "0 : 0"
            // before any event.
            Score = lastEvent == null ? "0 : 0" : string.Format("{0} : {1}", lastEvent.HomeTeamGoals, lastEvent.AwayTeamGoals);

            IsWaitingVisible = MatchEvents.Count == 0;
        }
    }
}
