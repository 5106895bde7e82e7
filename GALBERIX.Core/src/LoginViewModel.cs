/*
 * Drives the login screen. The login command sends the entered credentials to the auth service; an
 * OK response with a token shows the shell loading screen and opens the club screen, and anything
 * else shows an error popup. Update registers OnFacebookResult with the Facebook service. A later
 * Facebook callback then either takes the same success path or, on an authentication error, sends
 * the user to quick start set up for Facebook registration. Changes to Login or Password
 * re-evaluate whether the login command is enabled.
 */
using System.Threading.Tasks;
using GALBERIX.Core;

namespace GALBERIX.Core
{
    public class LoginViewModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// Passwords shorter than this keep login disabled, so "abc" is not enough and "abcd" is.
        /// </summary>
        private const int MinPasswordLength = 4;
        private string _login;
        private string _password;

        private readonly IAuthService _authService;
        private readonly IHelpshiftService _helpshiftService;
        private readonly IFacebookService _facebookService;
        #endregion

        #region Properties

        public string Login
        {
            get => _login;
            set => Set(ref _login, value);
        }

        public string Password
        {
            get => _password;
            set => Set(ref _password, value);
        }

        public AsyncCommand LoginCommand { get; }
        public AsyncCommand SupportCommand { get; }
        public Command QuickStartCommand { get; }
        public Command NewPlayerCommand { get; }

        #endregion

        #region Constructors

        public LoginViewModel(IAuthService authService, IHelpshiftService helpshiftService, IFacebookService facebookService)
        {
            _authService = authService;
            _helpshiftService = helpshiftService;
            _facebookService = facebookService;
            LoginCommand = new AsyncCommand(LoginTask, IsLoginEnabled);
            SupportCommand = new AsyncCommand(OnSupportCommand);
            QuickStartCommand = new Command(OnQuickStartCommand);
            NewPlayerCommand = new Command(OnNewPlayerCommand);
        }
        public override Task Update()
        {
            Title = GALBERIX.Core.StringExtension.Translate("Login");

            IsBusy = false;
            // The success paths turn the loading screen on before opening the club screen, and
            // showing this screen turns it off again.
            ShellViewModel.IsLoadingScreenVisisble = false;

            // This is set on every Update, so the callback is in place each time the screen is
            // shown.
            _facebookService.SetCallback(OnFacebookResult);
            return Task.FromResult(true);
        }

        private void OnFacebookResult(FacebookAuthResult result)
        {
            // Only Ok and Failed are passed on; any other callback type is ignored. A Failed
            // result makes no request, so the response stays null and the error popup is shown.
            if (result.CallBack == CallbackType.Ok || result.CallBack == CallbackType.Failed)
            {
                // Started without awaiting because the callback returns void.
                LoginViaFacebook(result).FireAndForgetSafeAsync();
            }
        }

        private async Task LoginViaFacebook(FacebookAuthResult facebookAuthResult)
        {
            IsBusy = true;
            AuthResponse response = null;

            if (facebookAuthResult.CallBack == CallbackType.Ok)
            {
                response = await _authService.Login(facebookAuthResult.UserId, AuthMethod.Facebook);
            }

            IsBusy = false;

                if (response != null && response.Status == ResponseStatus.OK && !string.IsNullOrEmpty(response.Token))
                {
                    ShellViewModel.IsLoadingScreenVisisble = true;
                    NavigationService.NavigateTo(ScreenIdentifier.Club);
                    return;
                }

                // The Facebook id has no account. The QuickStartViewModel from ComponentFactory is
                // set to quick-register with this id, so its start command registers through
                // Facebook.
                if (response != null &&  response.Status == ResponseStatus.AuthenticationError)
                {
                    var vm = ComponentFactory.Resolve<QuickStartViewModel>();
                    vm.IsQuickRegister = true;
                    vm.FaceboookId = facebookAuthResult.UserId;
                    NavigationService.NavigateTo(ScreenIdentifier.QuickStart);
                    return;
                }

                PopupService.ShowErrorMessage(GALBERIX.Core.StringExtension.Translate("LoginFailed"), Character.Anna);
        }

        #endregion

        #region Methods

        private bool IsLoginEnabled()
        {
            // Login must contain a non-whitespace character, and Password must be at least
            // MinPasswordLength characters long, whitespace included.
            return !string.IsNullOrWhiteSpace(Login)
                && !string.IsNullOrEmpty(Password) && Password.Length >= MinPasswordLength;
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);

            // Set passes the property name here, so each edit of either field re-checks
            // CanExecute. This call runs at once, while the base raises PropertyChanged later on
            // the main thread.
            if (propertyName.Equals("Login") || propertyName.Equals("Password"))
            {
                LoginCommand.RaiseCanExecuteChanged();
            }
        }

        #endregion

        #region Commands

        private async Task LoginTask()
        {
            IsBusy = true;

            var response = await _authService.Login(Login, Password);

            IsBusy = false;

            // A null response, a non-OK status and an empty token all count as a failed login.
            if (response == null || response.Status != ResponseStatus.OK || string.IsNullOrEmpty(response.Token))
            {
                PopupService.ShowErrorMessage(GALBERIX.Core.StringExtension.Translate("LoginFailed"), Character.Anna);
            }
            else
            {
                ShellViewModel.IsLoadingScreenVisisble = true;
                NavigationService.NavigateTo(ScreenIdentifier.Club);
            }
        }

        private async Task OnSupportCommand()
        {
            await _helpshiftService.ShowHelp(HelpSection.Contents);
        }

        private void OnQuickStartCommand()
        {
            // Marks quick start for guest registration before navigating there.
            ComponentFactory.Resolve<QuickStartViewModel>().IsQuickRegister = true;
            NavigationService.NavigateTo(ScreenIdentifier.QuickStart);
        }

        private void OnNewPlayerCommand()
        {
            NavigationService.NavigateTo(ScreenIdentifier.RegisterNewPlayer);
        }

        #endregion
    }
}
