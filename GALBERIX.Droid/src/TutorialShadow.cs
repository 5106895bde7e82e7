/*
 * One dark panel of the tutorial overlay: black at ShadowAlpha and clickable, so touches on it
 * don't reach the views beneath.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;

namespace GALBERIX.Droid
{
    public class TutorialShadow : View
    {
        public TutorialShadow(Context context) : base(context)
        {
            GenerateViewId();
            SetBackgroundColor(Color.Black);
            Clickable = true;
            Alpha = TutorialShadowLayout.ShadowAlpha;
        }
    }
}
