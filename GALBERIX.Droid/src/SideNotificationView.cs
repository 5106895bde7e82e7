/*
 * In-app toast that slides in from the left edge, shows an icon, title and message, and plays a
 * card sound. It hides itself after a delay or when tapped: it slides back out, plays the sound
 * again, becomes Gone, and raises Finished once the slide-out animation ends.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using GALBERIX.Core;
using Java.Lang;

namespace GALBERIX.Droid
{
    public class SideNotificationView : FrameLayout
    {
        /// <summary>
        /// Slide duration in milliseconds for both directions.
        /// </summary>
        private const long _animationDuration = 300;
        /// <summary>
        /// Passed to PerformAfterDelay as the time before the automatic hide.
        /// </summary>
        private const long _viewDuration = 10000;

        private ISoundManager _soundManager;
        private IDeviceService _deviceService;

        private TextView _titleLabel;
        private TextView _textLabel;
        private ImageView _icon;

        public event EventHandler Finished;
        private readonly DecelerateInterpolator _decelerate = new DecelerateInterpolator();
        private readonly AccelerateInterpolator _accelerate = new AccelerateInterpolator();

        public SideNotificationView(Context context) : base(context)
        {
            Initialize();
        }

        public SideNotificationView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public SideNotificationView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        private void Initialize()
        {
            _soundManager = ComponentFactory.Resolve<ISoundManager>();
            _deviceService = ComponentFactory.Resolve<IDeviceService>();
            var view = LayoutInflater.From(Context).Inflate(Resource.Layout.layout_notification_side, this, true);
            _titleLabel = view.FindViewById<TextView>(Resource.Id.tv_title);
            _textLabel = view.FindViewById<TextView>(Resource.Id.tv_text);
            _icon = view.FindViewById<ImageView>(Resource.Id.iv_icon);
            Click += OnClick;
        }

        void OnClick(object sender, System.EventArgs e)
        {
            Hide();
        }

        public void Show(NotificationData notification)
        {
            // The view is placed a full width to the left before it becomes visible, so it does
            // not flash at its resting position before the slide starts.
            TranslationX = -Width;
            Visibility = ViewStates.Visible;
            _icon.SetImageResource(notification.Icon.GetImageId(Context));
            _titleLabel.Text = notification.Title ?? string.Empty;
            // The title row collapses when there is no title, leaving only the message.
            _titleLabel.Visibility = notification.Title.HideIfNullOrEmpty();
            _textLabel.Text = notification.Message;
            this.Animate().SetDuration(_animationDuration).TranslationX(0).SetInterpolator(_decelerate);
            _soundManager.PlaySound(Core.Sounds.Card);
            // The delayed Hide still runs after a manual hide, but the TranslationX guard in Hide
            // makes that later call do nothing.
            _deviceService.PerformAfterDelay(Hide, _viewDuration);
        }

        void Hide()
        {
            // A negative offset means the view is off-screen or still sliding, so taps during the
            // slide-in and repeated hides are ignored. For example, after a tap has hidden it,
            // TranslationX is -Width and the timed call returns here.
            if (TranslationX < 0)
                return;
            this.Animate().SetDuration(_animationDuration).TranslationX(-Width).SetInterpolator(_accelerate).WithEndAction(new Runnable(OnFinished));
            _soundManager.PlaySound(Core.Sounds.Card);
        }

        /// <summary>
        /// Runs on the UI thread when the slide-out ends, so listeners see the view already Gone.
        /// </summary>
        private void OnFinished()
        {
            Visibility = ViewStates.Gone;
            Finished?.Invoke(this, System.EventArgs.Empty);
        }
    }
}
