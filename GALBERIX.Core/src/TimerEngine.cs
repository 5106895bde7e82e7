/*
 * Runs a countdown to an end date and reports the time left, a finished flag and a percentage of
 * progress through TimeChanged. SetEndDate creates the System.Timers timer on first use and starts
 * it. Each tick calls Refresh, which measures against the current UTC time and stops the timer
 * once the end date is reached. It then raises the event on the main thread through
 * Xamarin.Essentials.
 */
using System;
using System.Timers;
using Xamarin.Essentials;

namespace GALBERIX.Core
{
    public class TimeChangedEventArgs : EventArgs
    {
        public TimeSpan TimeLeft { get; }
        public bool IsFinished { get; }
        public decimal Progress { get; }

        public TimeChangedEventArgs(TimeSpan timeLeft, bool isFinished, decimal progress)
        {
            IsFinished = isFinished;
            TimeLeft = timeLeft;
            Progress = progress;
        }
    }

    public class TimerEngine
    {
        public int RefreshInterval { get; set; } = 1000;

        private Timer _timer;
        private DateTime _endDate;
        private double _totalSeconds;

        public event EventHandler<TimeChangedEventArgs> TimeChanged;

        public void SetEndDate(DateTime date, double totalSeconds = 0)
        {
            // A date already past matters only while the timer is running: it is recorded and
            // refreshed once, which reports finished and stops the timer; otherwise nothing
            // starts.
            if (date <= DateTime.UtcNow)
            {
                if (_timer != null && _timer.Enabled)
                {
                    _endDate = date;
                    _totalSeconds = totalSeconds;
                    Refresh();
                }
                return;
            }

            _endDate = date;
            _totalSeconds = totalSeconds;

            if (_timer == null)
            {
                // RefreshInterval is read only here, so changing it after the timer exists leaves
                // the tick rate unchanged.
                _timer = new Timer(RefreshInterval);
                _timer.Elapsed += OnTimerTick;
            }

            if (!_timer.Enabled)
            {
                _timer.Start();
            }

            Refresh();
        }

        private void OnTimerTick(object sender, ElapsedEventArgs e)
        {
            Refresh();
        }

        private void Refresh()
        {
            bool finished = DateTime.UtcNow >= _endDate;
            TimeSpan timeLeft = finished ? TimeSpan.Zero : (_endDate - DateTime.UtcNow);
            // Progress is the elapsed share of totalSeconds in percent: with 100 total and 25
            // seconds left it is 75; it never drops below 0 and is 100 when no total is given.
            decimal progress = _totalSeconds > 0 ? (decimal)Math.Max(0, ((_totalSeconds - timeLeft.TotalSeconds) / _totalSeconds * 100)) : 100;
            var args = new TimeChangedEventArgs(timeLeft, finished, progress);
            if (finished)
            {
                _timer.Stop();
            }

            MainThread.BeginInvokeOnMainThread(() => TimeChanged?.Invoke(this, args));
        }

        public void Stop()
        {
            _timer?.Stop();
        }
    }
}
