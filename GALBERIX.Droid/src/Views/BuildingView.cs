/*
 * Image view for a Building, which it places and sizes within its parent using the building's
 * fractional position and size. Hit-testing looks at the drawn bitmap, so taps on fully
 * transparent pixels inside the rectangle miss the building.
 */
using System;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using GALBERIX.Core;

namespace GALBERIX.Droid.Views
{
    public class BuildingView : ImageView
    {
        private Building _building;

        public Building Building
        {
            get => _building;
            set
            {
                // The image is chosen from the building's current image name every time a building
                // is assigned. Assigning the same building again picks up a changed image.
                _building = value;
                SetAdjustViewBounds(true);
                SetImageResource(_building.CurrentImageName.GetImageId(Context));
            }
        }

        public BuildingView(Context context)
            : base(context)
        {
        }

        public BuildingView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public BuildingView(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        public BuildingView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected BuildingView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Each fraction is scaled by the container size and the results become RelativeLayout
        /// parameters. For example, width 1000 with Building.Width 0.2 and X 0.35 gives a view 200
        /// wide with a left margin of 350. Without a building, the current parameters are returned
        /// unchanged.
        /// </summary>
        public ViewGroup.LayoutParams UpdateLayoutParameters(int width, int height)
        {
            if (Building == null)
                return LayoutParameters;
            var layoutParams = new RelativeLayout.LayoutParams((int)(width * Building.Width), (int)(height * Building.Height))
            {
                LeftMargin = (int)(width * Building.X),
                TopMargin = (int)(height * Building.Y)
            };
            LayoutParameters = layoutParams;
            return LayoutParameters;
        }

        /// <summary>
        /// Touch coordinates are in the parent's space, compared against GetX and GetY, which
        /// include any translation. Only bitmap drawables can be tested; anything else counts as a
        /// miss.
        /// </summary>
        public bool IsTouchInside(float touchX, float touchY)
        {
            if (!(Drawable is BitmapDrawable drawable))
                return false;
            var img = drawable.Bitmap;
            if (img == null)
                return false;

            // Right and bottom edges are exclusive, which keeps the scaled pixel index below the
            // bitmap's width and height.
            if (touchX < GetX() || touchX >= GetX() + Width || touchY < GetY() || touchY >= GetY() + Height)
                return false;

            // Maps the view offset to bitmap pixels. For example, a 200-wide view showing a
            // 400-wide bitmap maps a touch 50 in from the left to pixel 100.
            var x = (int)((touchX - GetX()) * img.Width / Width);
            var y = (int)((touchY - GetY()) * img.Height / Height);
            // Only a pixel whose packed ARGB value is exactly 0, which is fully transparent black,
            // counts as a miss.
            return img.GetPixel(x, y) == 0 ? false : true;
        }
    }
}
