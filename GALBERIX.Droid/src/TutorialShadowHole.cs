/*
 * The highlighted area of the overlay, drawn from the tutorial_shadow_hole drawable at
 * ShadowAlpha; unlike the panels, it is not clickable.
 */
using Android.Content;
using Android.Views;

namespace GALBERIX.Droid
{
    public class TutorialShadowHole : View
    {
        public TutorialShadowHole(Context context) : base(context)
        {
            GenerateViewId();
            SetBackgroundResource(Resource.Drawable.tutorial_shadow_hole);
            Alpha = TutorialShadowLayout.ShadowAlpha;
        }
    }
}
