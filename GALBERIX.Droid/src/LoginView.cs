/*
 * Login screen. It binds the login, support, quick start and new player buttons to view-model
 * commands and binds the two text fields to Login and Password. It sets up a Facebook login button
 * with permissions from Settings and gives all five buttons the button sound. Each time the view
 * appears, it starts the intro video if the layout contains an intro view.
 */
using Android.Content;
using Android.Widget;
using Xamarin.Facebook.Login.Widget;
using GALBERIX.Core;

namespace GALBERIX.Droid
{
    public class LoginView : BaseView<LoginViewModel>
    {
        public LoginView(Context context) : base(context)
        {
            SetContent(Resource.Layout.LoginView);

            var loginButton = FindViewById<Button>(Resource.Id.LoginButton);
            // Bind with a button and a command wires the click to that command, while Bind with a
            // text field and a name binds its text to that view-model property.
            Bind(loginButton, ViewModel.LoginCommand);
            var usernameField = FindViewById<EditText>(Resource.Id.LoginPanelUsernameField);
            Bind(usernameField, nameof(ViewModel.Login));
            var passwordField = FindViewById<EditText>(Resource.Id.LoginPanelPasswordField);
            Bind(passwordField, nameof(ViewModel.Password));
            var supportButton = FindViewById<Button>(Resource.Id.SupportButton);
            Bind(supportButton, ViewModel.SupportCommand);
            var quickStartButton = FindViewById<Button>(Resource.Id.QuickStartButton);
            Bind(quickStartButton, ViewModel.QuickStartCommand);
            var newPlayerButton = FindViewById<Button>(Resource.Id.NewPlayerButton);
            Bind(newPlayerButton, ViewModel.NewPlayerCommand);
            var facebookButton = FindViewById<LoginButton>(Resource.Id.FacebookLoginButton);
            // The Facebook button gets permissions and a sound but no command binding in this
            // view.
            facebookButton.SetPermissions(Settings.FacebookExtendedPermissions);
            facebookButton.SetSoundEffect(Sounds.Button);
            loginButton.SetSoundEffect(Sounds.Button);
            supportButton.SetSoundEffect(Sounds.Button);
            quickStartButton.SetSoundEffect(Sounds.Button);
            newPlayerButton.SetSoundEffect(Sounds.Button);
        }

        public override void OnAppearing()
        {
            base.OnAppearing();
            // The intro view is looked up on every appearance, and the null-conditional call skips
            // a layout that has none.
            var introView = FindViewById<IntroView>(Resource.Id.IntroView);
            introView?.StartVideo();
        }
    }
}
