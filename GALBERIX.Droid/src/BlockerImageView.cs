/*
 * An image view that swallows every touch it gets, so taps and drags on it never reach the views
 * underneath; the constructors only forward to ImageView.
 */
using Android.Content;
using Android.Util;
using Android.Widget;
using Android.Views;

namespace GALBERIX.Droid
{
    public class BlockerImageView : ImageView
    {
        public BlockerImageView(Context context) : base(context)
        {
        }

        public BlockerImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public BlockerImageView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            // Returning true marks each event as handled, which ends dispatch here.
            return true;
        }
    }
}
