using Android.Views;

namespace GALBERIX.Droid
{
    [System.Obsolete]
    public class SystemUIVisibilityListener : Java.Lang.Object, View.IOnSystemUiVisibilityChangeListener
    {
        private readonly MainActivity _activity;

        public SystemUIVisibilityListener(MainActivity activity)
        {
            _activity = activity;
        }

        public void OnSystemUiVisibilityChange(StatusBarVisibility visibility)
        {
            // Note that system bars will only be "visible" if none of the
            // LOW_PROFILE, HIDE_NAVIGATION, or FULLSCREEN flags are set.
            if (((int)visibility & (int)SystemUiFlags.Fullscreen) == 0)
            {
                _activity.HideSystemUI();
            }
        }
    }
}
