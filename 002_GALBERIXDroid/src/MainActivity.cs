/*
 * The app's activity: only the members its callers need so far (PopupService, FacebookService,
 * SystemUIVisibilityListener). The start (issue 6) completes it: launcher attribute, OnCreate,
 * container, navigation and shell.
 */
using Android.App;
using Android.Views;
using Xamarin.Facebook;

namespace GALBERIX.Droid
{
    public partial class MainActivity : Activity
    {
        ICallbackManager _facebookCallbackManager;

        public ICallbackManager FacebookCallbackManager => _facebookCallbackManager ?? (_facebookCallbackManager = CallbackManagerFactory.Create());

        /// <summary>
        /// Puts a view (a popup) over the whole screen.
        /// </summary>
        public void AddView(View view)
        {
            (Window.DecorView as ViewGroup)?.AddView(view);
        }

        public void HideSystemUI()
        {
            Window.DecorView.SystemUiVisibility = (StatusBarVisibility)(SystemUiFlags.ImmersiveSticky
                | SystemUiFlags.LayoutStable
                | SystemUiFlags.LayoutHideNavigation
                | SystemUiFlags.LayoutFullscreen
                | SystemUiFlags.HideNavigation
                | SystemUiFlags.Fullscreen);
        }
    }
}
