/*
 * Holds three Android screens for the start flow, each a BaseView whose constructor sets its
 * content and binds controls to its view model. QuickStartView binds the team name, the start and
 * back commands and a country flag button. RegisterNewPlayerView binds two commands and four text
 * fields. CountrySelectionView builds a collection view in code and binds it to the Countries
 * list.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using GALBERIX.Core;

namespace GALBERIX.Droid
{
    public class QuickStartView : BaseView<QuickStartViewModel>
    {
        public QuickStartView(Context context) : base(context)
        {
            // The layout is set before the FindViewById calls, which search it for the buttons.
            SetContent(Resource.Layout.quickStartView);

            Bind(Resource.Id.quickStartTeamName, "TeamName");

            var startButton = FindViewById<Button>(Resource.Id.startButton);
            Bind(startButton, ViewModel.StartCommand);
            var backButton = FindViewById<Button>(Resource.Id.quickStartBackButton);
            Bind(backButton, "Text", "BackButtonText");
            Bind(backButton, ViewModel.BackCommand);
            var countryButton = FindViewById<GTImageView>(Resource.Id.quickStartCountryLogo);
            // The flag image name is derived from SelectedCountry through GetFlag, and tapping the
            // flag runs SelectCountryCommand.
            Bind(countryButton, "ImageName", "SelectedCountry", x => x.GetFlag());
            Bind(countryButton, ViewModel.SelectCountryCommand);

            // Sound effects are attached to the same three controls that carry commands.
            startButton.SetSoundEffect();
            backButton.SetSoundEffect();
            countryButton.SetSoundEffect();
        }
    }
	
    public class RegisterNewPlayerView : BaseView<RegisterNewPlayerViewModel>
    {
        public RegisterNewPlayerView(Context context) : base(context)
        {
            SetContent(Resource.Layout.registerNewPlayerView);
            
            var registerCancelButton = FindViewById<GTButton>(Resource.Id.registerCancelButton);
            Bind(registerCancelButton, ViewModel.RegisterCancelCommand);

            var registerButton = FindViewById<GTButton>(Resource.Id.registerButton);
            Bind(registerButton, ViewModel.RegisterCommand);

            // Each field is bound by name to one view-model property: Login, Email, Password and
            // RePassword.
            var nickname = FindViewById<EditText>(Resource.Id.registerNewPlayerNicknameEditText);
            Bind(nickname, "Login");
            var email = FindViewById<EditText>(Resource.Id.registerNewPlayerEmailEditText);
            Bind(email, "Email");
            var password = FindViewById<EditText>(Resource.Id.registerNewPlayerPasswordEditText);
            Bind(password, "Password");
            var rePassword = FindViewById<EditText>(Resource.Id.registerNewPlayerRePasswordEditText);
            Bind(rePassword, "RePassword");
        }
    }
    
    public class CountrySelectionView : BaseView<CountrySelectionViewModel>
    {
        public CountrySelectionView(Context context) : base(context)
        {
            // The grid is created in code rather than inflated, and it becomes the view's content
            // only after all bindings are set.
            var list = new GTCollectionView(Context, 5)
            {
                ItemTemplate = Resource.Layout.countrySelectionCell
            };
            
            list.Bind(Resource.Id.selectCountryImage, "ImageResource", "Short", x => x.GetFlagId(Context));
            list.Bind(Resource.Id.selectCountryLongTV, "Text", "Name");
            // Each cell's container takes its Command and CommandParameter from the item, so a tap
            // runs whatever the item supplies.
            list.Bind(Resource.Id.selectionContainer, "Command", "Command");
            list.Bind(Resource.Id.selectionContainer, "CommandParameter", "CommandParameter");

            Bind(list, "DataSource", "Countries");
            
            SetContent(list);
        }
    }
}
