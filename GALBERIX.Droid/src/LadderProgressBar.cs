/*
 * A GTProgressBar whose constructors each call Initialize. Initialize fixes the range at 0 to 100,
 * starts the progress at 0, and sets the red progress and red glow drawables as its images.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using SkiaSharp;
using Microcharts;
using Color = SkiaSharp.SKColor;
using Android.OS;
using Android.Views.Animations;
using Android.Views;
using GALBERIX.Core;
using Android.Widget;

namespace GALBERIX.Droid
{
    public class LadderProgressBar : GTProgressBar
    {
        #region Constructor

        public LadderProgressBar(Context context) : base(context)
        {
            Initialize();
        }

        public LadderProgressBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public LadderProgressBar(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        #endregion

        #region Initialization

        void Initialize()
        {
            // Callers set Progress on this 0 to 100 scale, and the bar starts at the minimum.
            MinValue = 0;
            MaxValue = 100;
            Progress = 0;
            SetProgressImageResources(Resource.Drawable.progressbar_red, Resource.Drawable.progressbar_red_glow);
        }

        #endregion
    }
}
