/*
 * A view model base that wraps a TimerEngine, copies each reported time left into TimeLeft and a
 * localized TimeLeftText, and lets subclasses react to every update through OnTimerRefresh.
 * Subclasses start a countdown with SetEndDate, and the timer is stopped when the view model is
 * paused or disposed.
 */
using System;

namespace GALBERIX.Core
{
    public class TimerViewModel : BaseViewModel, IDisposable
    {
        TimerEngine _timerEngine;
        protected int RefreshInterval { get => _timerEngine.RefreshInterval; set => _timerEngine.RefreshInterval = value; }

        TimeSpan _timeLeft;
        public TimeSpan TimeLeft
        {
            get => _timeLeft;
            set
            {
                Set(ref _timeLeft, value);
                // TimeLeftText is rebuilt on every assignment, regardless of what Set does with an
                // unchanged value.
                TimeLeftText = TimeLeft.ToLocalizedString(true);
            }
        }

        string _timeLeftText;
        public string TimeLeftText { get => _timeLeftText; set => Set(ref _timeLeftText, value); }

        #region Methods

        public TimerViewModel()
        {
            _timerEngine = new TimerEngine();
            _timerEngine.TimeChanged += OnTimeChanged;
        }

        private void OnTimeChanged(object sender, TimeChangedEventArgs e)
        {
            TimeLeft = e.TimeLeft;
            OnTimerRefresh(e.TimeLeft, e.IsFinished);
        }

        protected void SetEndDate(DateTime date)
        {
            // No total is passed, so every update the engine sends carries a progress of 100.
            _timerEngine.SetEndDate(date);
        }

        protected virtual void OnTimerRefresh(TimeSpan timeLeft, bool isFininshed) { }

        protected void StopTimer()
        {
            _timerEngine.Stop();
        }

        protected override void OnPaused()
        {
            base.OnPaused();
            StopTimer();
        }

        public void Dispose()
        {
            // Nulling the engine makes a second Dispose do nothing; SetEndDate, StopTimer and
            // RefreshInterval must not be used afterwards.
            if (_timerEngine != null)
            {
                _timerEngine.Stop();
                _timerEngine.TimeChanged -= OnTimeChanged;
                _timerEngine = null;
            }
        }

        #endregion
    }
}
