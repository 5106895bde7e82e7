/*
 * A plain view that consumes every touch event, so the area it covers blocks input to whatever
 * lies beneath it.
 */
using Android.Content;
using Android.Util;
using Android.Views;

namespace GALBERIX.Droid
{
    public class BlockerView : View
    {
        public BlockerView(Context context) : base(context)
        {
        }

        public BlockerView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public BlockerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            // True claims the event, including the initial down of each gesture.
            return true;
        }
    }
}
