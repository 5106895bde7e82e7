/*
 * Shows a countdown label inside a table cell that counts down to an end date once per second.
 * Update takes a TimerCell, stores its finished text and alignment, then sets EndDate, whose
 * setter calls Refresh right away. Refresh works out the time left against the UTC clock, starts
 * the one-second timer while time remains, and stops it and calls the OnTimerFinished hook once
 * the end date is reached. Timer ticks arrive off the UI thread and are handed back to the main
 * thread before Refresh runs. Subclasses swap the layout, label id and caption prefix through the
 * virtual properties.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;
using System.Timers;
using GALBERIX.Core;
using Xamarin.Essentials;

namespace GALBERIX.Droid
{
    public class BaseTimer : FrameLayout, ICellView
    {

        /// <summary>
        /// Read by Initialize during construction, before a subclass constructor body has run, so
        /// an override should not depend on state that body sets.
        /// </summary>
        protected virtual int CellLayoutId => Resource.Layout.CellLabelTimer_NHL_NBA;
        protected virtual int TimeViewId => Resource.Id.CellLabelTimer_NHL_NBA_time;
        protected virtual string TimeLeftCaption => string.Empty;
        private string _timeFinishedText;
        private IDeviceService _deviceService;
        public Timer _timer;
        private DateTime _endDate;
        public DateTime EndDate
        {
            get => _endDate;
            set
            {
                _endDate = value;
                Refresh();
            }
        }
        private TextView _timeView;
        public BaseTimer(Context context)
            : base(context)
        {
            Initialize();
        }
        public BaseTimer(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Initialize();
        }
        public BaseTimer(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
            Initialize();
        }
        public BaseTimer(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
            Initialize();
        }
        protected BaseTimer(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
            Initialize();
        }
        private void Initialize()
        {

            _deviceService = ComponentFactory.Resolve<IDeviceService>();
            var view = LayoutInflater.From(Context).Inflate(CellLayoutId, this, true);
            _timeView = view.FindViewById<TextView>(TimeViewId);
            _timer = new Timer
            {
                Interval = 1000 // 1 second
            };
            _timer.Elapsed += OnTick;
        }
        private void OnTick(object sender, ElapsedEventArgs e)
        {
            _deviceService.InvokeOnMainThread(() =>
            {
                if (IsAttachedToWindow)
                {
                    Refresh();
                }
            });
        }

        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();
            if (DateTime.UtcNow < EndDate)
            {
                Refresh();
            }
        }

        protected override void OnDetachedFromWindow()
        {
            _timer.Stop();
            base.OnDetachedFromWindow();
        }

        private void Refresh()
        {
            var now = DateTime.UtcNow;
            // EndDate is compared with DateTime.UtcNow regardless of its Kind, so it has to be
            // given in UTC; for example an end date 90 seconds after now gives a timeLeft of 90
            // seconds and keeps the timer running.
            var finished = now >= EndDate;
            var timeLeft = EndDate - now;

            if (finished)
            {
                _timer.Stop();
                timeLeft = TimeSpan.Zero;
                // Runs every time Refresh finds the end date reached, including each later EndDate
                // assignment with a past date, not just once.
                OnTimerFinished();
            }
            else if (!_timer.Enabled && !TutorialManager.Instance.InProgress)
            {
                // The timer is not started while a tutorial is in progress, so the label keeps its
                // current value until a later Refresh.
                _timer.Start();
            }
            if (_timeView != null)
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    // After the end date the label shows the cell's text instead of a zero
                    // countdown.
                    _timeView.Text = finished ? _timeFinishedText : TimeLeftCaption + timeLeft.ToLocalizedString(true);
                });
            }
        }

        protected virtual void OnTimerFinished() { }

        protected void SetVisibility(ViewStates viewStates)
        {
            _timeView.Visibility = viewStates;
        }
        public virtual void Update(TableCell tableCell)
        {
            if (!(tableCell is TimerCell cell))
            {
                return;
            }

            MainThread.BeginInvokeOnMainThread(() =>
                {
                    this._timeFinishedText = cell.Text;
                    _timeView.Gravity = cell.Alignment.ToGravity();
                }
            );
            // Assigning EndDate triggers Refresh, which starts or stops the timer for the new
            // date.
            EndDate = cell.EndDate;
        }
    }
}
