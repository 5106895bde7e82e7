/*
 * Lays out the same image several times in a row: ImageName picks the drawable and Repeats sets
 * how many copies exist. Both setters end in Update, which rebuilds every child only when the
 * child count differs from Repeats.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using GALBERIX.Core;

namespace GALBERIX.Droid
{
    public class MultiImageView : LinearLayout
    {
        private string _imageName;
        private int _repeats;

        public string ImageName
        {
            get => _imageName;
            set
            {
                _imageName = value;
                // Clearing here makes ChildCount 0, so Update recreates all copies with the new
                // image unless Repeats is 0.
                RemoveAllViews();
                Update();
            }
        }

        public int Repeats
        {
            get => _repeats;
            set
            {
                _repeats = value;
                Update();
            }
        }

        public MultiImageView(Context context) : base(context)
        {
        }

        public MultiImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public MultiImageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public MultiImageView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected MultiImageView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Each copy is a fixed 15 dp square with CenterInside scaling; a Repeats of 0 or below
        /// leaves the layout empty because the loop never runs.
        /// </summary>
        private void Update()
        {
            if (ChildCount != Repeats)
            {
                RemoveAllViews();

                for (int i = 0; i < Repeats; i++)
                {
                    var child = new ImageView(Context)
                    {
                        LayoutParameters = new LinearLayout.LayoutParams(
                            15.FromDPToPx(Context),
                            15.FromDPToPx(Context)
                        )
                    };

                    child.SetScaleType(ImageView.ScaleType.CenterInside);
                    child.SetImageResource(ImageName.GetImageId(Context));
                    AddView(child);
                }

                // Asks for a new layout pass because the set of children changed.
                RequestLayout();
            }

            // When repeats number stayed the same, nothing more to do here.
        }
    }
}
