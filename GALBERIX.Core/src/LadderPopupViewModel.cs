/*
 * Runs a ladder challenge popup: Update loads both teams and the costs from the ladder service,
 * and stamina is then worked out locally as the minutes elapsed since a server-supplied date. A
 * 3-second timer keeps re-deriving stamina while it is below 100. Running a match spends stamina,
 * fetches the match report and replays its events minute by minute on a second timer. The replay
 * speed is set by a persisted speed mode. Closing is blocked from the start of a match until the
 * replay ends or the request fails; once closing is allowed, both timers are unhooked and
 * disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Input;
using Xamarin.Essentials;

namespace GALBERIX.Core
{
    public class LadderPopupViewModel : BasePopupViewModel
    {
        /// <summary>
        /// Preferences key under which the speed mode's integer value is stored. Update reads it
        /// back, with 1 as the default.
        /// </summary>
        private const string _ladderSpeedKey = "LadderSpeed";

        /// <summary>
        /// Reference moment for stamina: GetStamina counts the whole and partial minutes elapsed
        /// since this moment.
        /// </summary>
        private DateTime _ladderDate;
        private decimal _ladderStamina;

        private bool _isRunButtonEnabled;
        private bool _isRestoreButtonEnabled;

        private bool _isGameStarted;
        private int _matchTime;
        private bool _isGameEnded;
        private int _homeScore;
        private int _awayScore;
        private List<LadderEvent> _ladderEvents;
        private LadderEvent _currenEvent;
        /// <summary>
        /// Minute of the last event in the report; the replay stops once MatchTime reaches it.
        /// </summary>
        private int _matchDuration;

        private LadderMatchSpeed _matchSpeedMode = LadderMatchSpeed.x1;
        private Guid _ladderId;
        private Guid _teamId;

        /// <summary>
        /// Regeneration timer that ticks every 3 s and calls Refresh. It only runs while stamina is
        /// below 100.
        /// </summary>
        private Timer _timer;
        /// <summary>
        /// Replay timer; each tick advances the simulated match by one minute.
        /// </summary>
        private Timer _matchTimer;

        /// <summary>
        /// Replay tick interval in milliseconds, derived from the speed mode.
        /// </summary>
        private int _matchSpeed = 1000;

        private readonly ILadderService _ladderService;

        public decimal LadderStamina
        {
            get
            {
                return _ladderStamina;
            }
            set
            {
                Set(ref _ladderStamina, value);
            }
        }

        public bool IsRunButtonEnabled
        {
            get
            {
                return _isRunButtonEnabled;
            }
            set
            {
                Set(ref _isRunButtonEnabled, value);
            }
        }

        public bool IsRestoreButtonEnabled
        {
            get
            {
                return _isRestoreButtonEnabled;
            }
            set
            {
                Set(ref _isRestoreButtonEnabled, value);
            }
        }

        public bool IsGameStarted
        {
            get
            {
                return _isGameStarted;
            }
            set
            {
                Set(ref _isGameStarted, value);
            }
        }

        public int MatchTime
        {
            get
            {
                return _matchTime;
            }
            set
            {
                Set(ref _matchTime, value);
            }
        }

        public bool IsGameEnded
        {
            get
            {
                return _isGameEnded;
            }
            set
            {
                Set(ref _isGameEnded, value);
            }
        }

        public int HomeScore
        {
            get
            {
                return _homeScore;
            }
            set
            {
                Set(ref _homeScore, value);
            }
        }

        public int AwayScore
        {
            get
            {
                return _awayScore;
            }
            set
            {
                Set(ref _awayScore, value);
            }
        }

        public List<LadderEvent> LadderEvents
        {
            get
            {
                return _ladderEvents;
            }
            set
            {
                Set(ref _ladderEvents, value);
            }
        }

        public LadderEvent CurrentEvent
        {
            get
            {
                return _currenEvent;
            }
            set
            {
                Set(ref _currenEvent, value);
            }
        }

        public LadderMatchSpeed MatchSpeedMode
        {
            get
            {
                return _matchSpeedMode;
            }
            set
            {
                Set(ref _matchSpeedMode, value);
                // Integer division of 1000 by the mode's numeric value: a mode worth 1 gives 1000
                // ms per minute, and one worth 2 gives 500 ms. The timer must already exist, so
                // this setter only works after the constructor has run.
                _matchSpeed = 1000 / (int)_matchSpeedMode;
                _matchTimer.Interval = _matchSpeed;
            }
        }

        public ICommand RestoreStaminaCommand { get; }
        public ICommand RunMatchCommand { get; }

        public ICommand UpMatchSpeedCommand { get; }

        public int Price { get; set; }

        public string LadderNameHome { get; set; }
        public string LadderNameAway { get; set; }

        public string LadderShirtHome { get; set; }
        public string LadderShirtAway { get; set; }

        public string LadderWappenHome { get; set; }
        public string LadderWappenAway { get; set; }

        public decimal LadderStarsHome { get; set; }
        public decimal LadderStarsAway { get; set; }

        public string LadderTacticHome { get; set; }
        public string LadderTacticAway { get; set; }

        public string LadderWinPts { get; set; }
        public string LadderLosePts { get; set; }

        public int MatchCost { get; set; }

        public decimal ResultHomeStrength { get; private set; }

        public decimal ResultAwayStrength { get; private set; }

        public LadderPopupViewModel(Guid ladderId, Guid teamId)
        {
            IsTutorialControlContainer = true;
            _ladderService = ComponentFactory.Resolve<ILadderService>();

            RestoreStaminaCommand = new AsyncCommand(RestoreStamina);
            RunMatchCommand = new AsyncCommand(RunMatch);
            UpMatchSpeedCommand = new Command(UpMatchSpeed);

            _ladderId = ladderId;
            _teamId = teamId;

            Size = PopupSize.Medium;
            Background = PopupBackground.Spotlights;

            // Neither timer is started here. SetLadderDate starts regeneration and RunMatch starts
            // the replay.
            _timer = new Timer(3000);
            _timer.Elapsed += OnTimerTick;

            _matchTimer = new Timer(_matchSpeed);
            _matchTimer.Elapsed += OnMatchTimerTick;

            CloseMessage = "DissmissLadderMatchRunning".Translate();
        }

        public override async Task Update()
        {
            // Team fields below are plain auto-properties that raise no change notification, so
            // ApplyBinding is called after all of them are filled.
            var response = await _ladderService.GetLadderChallenge(_ladderId, _teamId);
            LadderNameHome = response.HomeTeam.Name ?? "";
            LadderWappenHome = response.HomeTeam.Logo + "_normal";
            LadderShirtHome = response.HomeTeam.Trikot ?? "";
            LadderStarsHome = response.HomeTeam.Strength;
            LadderTacticHome = response.HomeTeam.Scheme + " " + response.HomeTeam.Tactics;

            LadderNameAway = response.AwayTeam.Name ?? "";
            LadderWappenAway = response.AwayTeam.Logo + "_normal";
            LadderShirtAway = response.AwayTeam.Trikot ?? "";
            LadderStarsAway = response.AwayTeam.Strength;
            LadderTacticAway = response.AwayTeam.Scheme + " " + response.AwayTeam.Tactics;

            Price = response.StaminaCost;
            MatchCost = response.MatchCost;

            // A WinPoints of 15 shows as "+15". LosePoints is shown as received, with no sign
            // added.
            LadderWinPts = string.Format("+{0}", response.WinPoints);
            LadderLosePts = string.Format("{0}", response.LosePoints);

            Title = $"{LadderNameHome} - {LadderNameAway}".Translate();

            // Restores the last chosen speed, which also sets the replay timer's interval.
            MatchSpeedMode = (LadderMatchSpeed)Preferences.Get(_ladderSpeedKey, 1);
            // Refreshes stamina from the new date, sets the button states, and starts regeneration
            // if stamina is below 100.
            SetLadderDate(response.LadderDate);

            ApplyBinding();

            ComponentFactory.Resolve<IShell>().StopProgress();
        }

        private async Task RestoreStamina()
        {
            // A full bar needs no restore, so no stars are spent.
            if (LadderStamina >= 100)
            {
                return;
            }
            // Stars are spent first; if SpentGTStars reports failure, nothing changes.
            if (!await ResourceService.Current.SpentGTStars(Price))
            {
                return;
            }
            _timer.Stop();
            // Shown as full right away. On success the server's new date is stored without
            // recomputing, so the 100 stays. On failure, Refresh recomputes stamina from the old
            // date and the bar drops back.
            LadderStamina = 100;
            var response = await _ladderService.RestoreStamina();
            if (response.Status == ResponseStatus.OK)
            {
                SetLadderDate(response.Text, false);
            }
            else
            {
                await ResourceService.Current.UpdateAsync();
                Refresh();
            }
        }

        private async Task RunMatch()
        {
            // Stamina must cover MatchCost; otherwise the command does nothing.
            if (LadderStamina < MatchCost)
            {
                return;
            }

            IsGameStarted = true;
            IsPossibleToClose = false;

            _timer.Stop();
            // Deducted locally before the request. On failure, Refresh recomputes stamina from the
            // unchanged _ladderDate, so the deduction is undone.
            LadderStamina -= MatchCost;
            var response = await _ladderService.RunMatch(_ladderId, _teamId);
            if (response == null || response.Status != ResponseStatus.OK || response.MatchReport == null || response.MatchReport.Events == null)
            {
                Refresh();
                if (LadderStamina < 100)
                {
                    _timer.Start();
                }
                IsPossibleToClose = true;
                return;
            }

            // Stores the server's new stamina date but keeps the locally reduced value until the
            // next timer tick recomputes it.
            SetLadderDate(response.Stamina, false);
            ResultHomeStrength = response.MatchReport.Home.Strength;
            ResultAwayStrength = response.MatchReport.Away.Strength;

            // Takes the Minute of the final list entry, not the largest minute, so the events are
            // expected in minute order. With events at minutes 0, 23 and 90, the replay runs ticks
            // 0 through 90.
            _matchDuration = response.MatchReport.Events.LastOrDefault()?.Minute ?? 0;
            LadderEvents = response.MatchReport.Events;

            _matchTimer.Start();
        }

        private void OnTimerTick(object sender, ElapsedEventArgs e)
        {
            Refresh();
        }

        private void OnMatchTimerTick(object sender, ElapsedEventArgs e)
        {
            UpdateMatch();
        }

        /// <summary>
        /// Recomputes stamina unless told not to, then derives both button states from it. It also
        /// stops regeneration once the bar is full.
        /// </summary>
        private void Refresh(bool refreshStamina = true)
        {
            if (refreshStamina)
            {
                LadderStamina = GetStamina();
            }
            IsRunButtonEnabled = LadderStamina >= MatchCost;
            IsRestoreButtonEnabled = LadderStamina < 100;
            if (LadderStamina >= 100)
            {
                _timer.Stop();
            }
        }

        /// <summary>
        /// Parses the server date text, refreshes, and restarts regeneration while stamina is below
        /// 100. Pass false to keep a locally set stamina value instead of recomputing it.
        /// </summary>
        private void SetLadderDate(string dateText, bool needRefreshStamina = true)
        {
            _ladderDate = dateText.ParseToDate();
            Refresh(needRefreshStamina);
            if (LadderStamina < 100)
            {
                _timer.Start();
            }
        }

        private decimal GetStamina()
        {
            // One point per elapsed minute, passed through Clamp(0, 100): a date 40 minutes ago
            // gives 40, and one 3 hours ago is held to the upper bound.
            return (decimal)(DateTime.UtcNow - _ladderDate).TotalMinutes.Clamp(0, 100);
        }

        private void UpdateMatch()
        {
            // An empty or missing report ends the replay on the first tick.
            if (LadderEvents == null || LadderEvents.Count == 0)
            {
                MatchEnd();
                return;
            }

            // Applies every event stamped with the current minute. If several share that minute,
            // the last one in the list decides the shown score and event.
            foreach (var item in LadderEvents.Where(x => x.Minute == MatchTime))
            {
                HomeScore = item.HomeScore;
                AwayScore = item.AwayScore;
                CurrentEvent = item;
            }
            // The end check runs after that minute's events are applied, so the final event is
            // always shown.
            if (MatchTime == _matchDuration)
            {
                MatchEnd();
                return;
            }

            MatchTime++;
        }

        /// <summary>
        /// Stops the replay and allows the popup to close again.
        /// </summary>
        private void MatchEnd()
        {
            IsGameEnded = true;
            _matchTimer.Stop();
            IsPossibleToClose = true;
        }

        public override void OnClose(PopupResult popupResult)
        {
            // Only when closing is allowed are the handlers detached and both timers disposed.
            // While a match is running, the coach's message is shown instead.
            if (IsPossibleToClose)
            {
                _timer.Elapsed -= OnTimerTick;
                _timer.Stop();
                _timer.Dispose();

                _matchTimer.Elapsed -= OnMatchTimerTick;
                _matchTimer.Stop();
                _matchTimer.Dispose();
                return;
            }

            ComponentFactory.Resolve<IPopupService>().ShowOkMessage(CloseMessage, Character.Coach);
        }

        private void UpMatchSpeed()
        {
            // Cycles the speed and persists it, so the next popup opens at the same speed.
            MatchSpeedMode = NextMatchSpeed(MatchSpeedMode);
            Preferences.Set(_ladderSpeedKey, (int)MatchSpeedMode);
        }

        /// <summary>
        /// Cycles x1 to x2 to x3 and back to x1. Any other value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private LadderMatchSpeed NextMatchSpeed(LadderMatchSpeed speed)
        {
            switch (speed)
            {
                case LadderMatchSpeed.x1:
                    return LadderMatchSpeed.x2;
                case LadderMatchSpeed.x2:
                    return LadderMatchSpeed.x3;
                case LadderMatchSpeed.x3:
                    return LadderMatchSpeed.x1;
                default:
                    throw new ArgumentOutOfRangeException(nameof(speed));
            }
        }
    }
}
