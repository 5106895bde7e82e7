/*
 * A progress display built from an inflated layout: a stadium-shaped bar plus a label showing the
 * value with one decimal place. Setting Progress animates from the last value that was set to the
 * new one over one second, slowing toward the end. Each animation frame calls RefreshProgress,
 * which moves the bar and rewrites the label. Text and Sign only shape the label, and changes to
 * them appear at the next refresh.
 */
using Android.Animation;
using Android.Content;
using Android.Util;
using Android.Views.Animations;
using Android.Widget;
using System;
using Android.Views;
using Animator = Android.Animation.Animator;

namespace GALBERIX.Droid
{
    public class GradientProgressBar : FrameLayout
    {
        private TextView _textView;
        private TextView _largeTextView;
        private StadiumProgressBar _progressBar;
        private ValueAnimator _animator;
        private decimal _progress;

        public string Text { get; set; }

        public string Sign { get; set; }

        public decimal Progress
        {
            get => _progress;
            set
            {
                // The animation starts from the previously set value, not from what is on screen.
                // Example: at 0, set 40, then set 80 while the bar shows 10. The bar jumps to 40
                // and animates to 80.
                _animator.SetFloatValues((float)_progress, (float)value);
                _animator.Start();
                _progress = value;
            }
        }

        public GradientProgressBar(Context context) : base(context)
        {
            Initialize();
        }

        public GradientProgressBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public GradientProgressBar(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        private void Initialize()
        {
            var v = LayoutInflater.FromContext(Context)
                .Inflate(Resource.Layout.GradientProgressBar, this, true);

            _textView = v.FindViewById<TextView>(Resource.Id.GradientProgressBar_textview);
            _largeTextView = v.FindViewById<TextView>(Resource.Id.GradientProgressBar_largeTextview);
            _progressBar = v.FindViewById<StadiumProgressBar>(Resource.Id.GradientProgressBar_progressbar);
            var progressBackground = v.FindViewById<View>(Resource.Id.GradientProgressBar_progressbackground);
            // Clips the background to its outline so that drawing stays inside its shape.
            progressBackground.ClipToOutline = true;

            _animator = new ValueAnimator();
            _animator.SetDuration(1000);
            _animator.SetInterpolator(new DecelerateInterpolator());
            _animator.Update += OnAnimatorUpdate;

            // Draws the initial 0 at once. Text and Sign are still unset here, so the large label
            // shows 0 with one decimal place and no sign.
            RefreshProgress(0);
        }

        private void RefreshProgress(float value)
        {
            _progressBar.Progress = (decimal)value;
            // Without Text, the value alone goes in the large label. With Text, the small label
            // shows "Text: value" and the large label is removed from the layout. Example: Text
            // "Level", Sign "%" and value 42.36 give "Level: 42.4%", using the culture's decimal
            // separator.
            if (string.IsNullOrEmpty(Text))
            {
                _largeTextView.Text = $"{value:N1}{Sign}";
                _largeTextView.Visibility = ViewStates.Visible;
                _textView.Visibility = ViewStates.Gone;
                return;
            }

            _textView.Text = $"{Text}: {value:N1}{Sign}";
            _textView.Visibility = ViewStates.Visible;
            _largeTextView.Visibility = ViewStates.Gone;
        }

        private void OnAnimatorUpdate(object sender, ValueAnimator.AnimatorUpdateEventArgs e)
        {
            // AnimatedValue holds a boxed float because the animator was given float values.
            float value = (float)e.Animation.AnimatedValue;
            RefreshProgress(value);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // Stops the animator and detaches the handler, so no later frame tries to update views
            // after disposal.
            if (disposing && _animator != null)
            {
                _animator.Cancel();
                _animator.Update -= OnAnimatorUpdate;
                _animator.Dispose();
            }
        }
    }
}
