using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace GALBERIX.Droid
{
    /// <summary>
    /// Horizontal scroll view moved only from code: touches go to the view that owns it (the stadium
    /// map scrolls both of its scroll views together from its own gestures).
    /// </summary>
    public class CustomHorizontalScrollView : HorizontalScrollView
    {
        public CustomHorizontalScrollView(Context context) : base(context)
        {
        }

        public CustomHorizontalScrollView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public CustomHorizontalScrollView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        protected CustomHorizontalScrollView(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override bool OnInterceptTouchEvent(MotionEvent ev) => false;

        public override bool OnTouchEvent(MotionEvent e) => false;
    }
}
