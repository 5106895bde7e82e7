/*
 * A horizontal scroll view that stops scrolling while the tutorial manager reports a tutorial in
 * progress. It reads that flag again on every touch and intercept call, so scrolling resumes as
 * soon as the tutorial ends.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using GALBERIX.Core;
using System;

namespace GALBERIX.Droid
{
    public class GTHorizontalScrollView : HorizontalScrollView
    {
        private bool IsScrollEnabled => !TutorialManager.Instance.InProgress;

        public GTHorizontalScrollView(Context context) : base(context)
        {
        }

        public GTHorizontalScrollView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public GTHorizontalScrollView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public GTHorizontalScrollView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected GTHorizontalScrollView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            // While scrolling is off, returning false leaves the event unhandled, so the scroll
            // view neither drags nor consumes it.
            return IsScrollEnabled && base.OnTouchEvent(e);
        }

        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            // Refusing to intercept during a tutorial keeps touches with the child views, so they
            // still receive their taps instead of the scroll view taking over the gesture.
            return IsScrollEnabled && base.OnInterceptTouchEvent(ev);
        }
    }
}
