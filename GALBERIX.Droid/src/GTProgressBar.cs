/*
 * Progress bar made of two images: the progress image, stretched over the part from MinValue to
 * Progress, and a glow image over the whole bar. Progress is kept within MinValue and MaxValue.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace GALBERIX.Droid
{
    public class GTProgressBar : FrameLayout
    {
        ImageView _progressImage;
        ImageView _glowImage;
        decimal _minValue;
        /// <summary>
        /// With the default range 0 to 100, Progress reads directly as a percentage.
        /// </summary>
        decimal _maxValue = 100;
        decimal _progress;

        #region Constructors
        public GTProgressBar(Context context) : base(context)
        {
            Initialize();
        }

        public GTProgressBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public GTProgressBar(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        protected GTProgressBar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
            Initialize();
        }
        #endregion

        void Initialize()
        {
            _progressImage = new ImageView(Context);
            _glowImage = new ImageView(Context);
            AddView(_progressImage, new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
            // Added after the progress image, so the glow is drawn on top of it.
            AddView(_glowImage, new LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
            // Nothing is set yet, so the fraction is 0 and the progress image starts scaled to
            // nothing.
            UpdateProgress();
        }

        public decimal MinValue
        {
            get => _minValue;
            set
            {
                // Not checked against MaxValue; a minimum at or above the maximum makes Fraction
                // 0.
                _minValue = value;
                UpdateProgress();
            }
        }

        public decimal MaxValue
        {
            get => _maxValue;
            set
            {
                _maxValue = value;
                UpdateProgress();
            }
        }

        public decimal Progress
        {
            get => _progress;
            set
            {
                _progress = value;
                UpdateProgress();
            }
        }

        /// <summary>
        /// The filled part of the bar, from 0 to 1.
        /// </summary>
        public float Fraction
        {
            get
            {
                // Also prevents a division by zero when MinValue equals MaxValue.
                if (_maxValue <= _minValue)
                {
                    return 0;
                }

                // Example: MinValue 20, MaxValue 120, Progress 70 gives 50 / 100 = 0.5; Progress
                // 150 gives 1.3, which is clamped to 1.
                var fraction = (_progress - _minValue) / (_maxValue - _minValue);
                return (float)Math.Min(Math.Max(fraction, 0), 1);
            }
        }

        /// <summary>
        /// Sets the progress and glow images; 0 leaves that image empty.
        /// </summary>
        public void SetProgressImageResources(int progressResourceId, int glowResourceId)
        {
            SetImage(_progressImage, progressResourceId);
            SetImage(_glowImage, glowResourceId);
        }

        static void SetImage(ImageView imageView, int resourceId)
        {
            // Resource id 0 is never a real resource, so it stands for no image.
            if (resourceId == 0)
            {
                imageView.SetImageDrawable(null);
                return;
            }

            imageView.SetImageResource(resourceId);
        }

        void UpdateProgress()
        {
            // Only the progress image is scaled; the glow image keeps the full width of the bar.
            _progressImage.ScaleX = Fraction;
        }
    }
}
