/*
 * Backs the form for creating a login and password account. The register command is enabled only
 * for a long enough login and two matching passwords of sufficient length. It verifies the login
 * with the register service and, on OK, takes quick start out of quick-register mode and opens it.
 * There the team and country are entered and the account is created from this view model's Login
 * and Password.
 */
using System.Threading.Tasks;
using GALBERIX.Core;

namespace GALBERIX.Core
{
    public class RegisterNewPlayerViewModel : BaseViewModel
    {
        #region Fields

        private const int MinManagerLength = 3;
        private const int MinPasswordLength = 4;
        private string _login;
        private string _email;
        private string _password;
        private string _rePassword;

        private readonly INavigationService _navigationService;
        private readonly IRegisterService _registerService;

        #endregion

        public string Login
        {
            get => _login;
            set => Set(ref _login, value);
        }
        public string Email
        {
            get => _email;
            set => Set(ref _email, value);
        }
        public string Password
        {
            get => _password;
            set => Set(ref _password, value);
        }
        public string RePassword
        {
            get => _rePassword;
            set => Set(ref _rePassword, value);
        }

        public AsyncCommand RegisterCommand { get; }
        public Command RegisterCancelCommand { get; }

        #region Constructors

        public RegisterNewPlayerViewModel(INavigationService navigationService, IRegisterService registerService)
        {
            _navigationService = navigationService;
            _registerService = registerService;
            RegisterCancelCommand = new Command(OnRegisterCancelCommand);
            RegisterCommand = new AsyncCommand(RegisterTask, IsRegisterEnabled);
        }

        #endregion

        public override Task Update()
        {
            Title = GALBERIX.Core.StringExtension.Translate("RegisterTitle");
            return base.Update();
        }

        private bool IsRegisterEnabled()
        {
            // For example, login "ab" is rejected because it needs three characters, while "abc"
            // with "abcd" in both password fields is accepted. Email is not checked.
            return !string.IsNullOrWhiteSpace(Login) && !string.IsNullOrEmpty(Password) && !string.IsNullOrEmpty(RePassword)
                && Password.Length >= MinPasswordLength
                && RePassword.Length >= MinPasswordLength
                && Login.Length >= MinManagerLength
                && Password == RePassword;
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);

            // Set routes every field change here, so each edit re-evaluates the command.
            if (propertyName.Equals("Login") || propertyName.Equals("Email")
                || propertyName.Equals("Password")
                || propertyName.Equals("RePassword"))
            {
                RegisterCommand.RaiseCanExecuteChanged();
            }
        }

        #region Commands

        private async Task RegisterTask()
        {
            IsBusy = true;

            var response = await _registerService.VerifyLogin(Login);

            IsBusy = false;

            // A non-OK status leaves the user on the form with no message.
            if (response.Status != ResponseStatus.OK) return;

            // With the flag false, quick start registers with this form's login and password and
            // its back button returns to this form.
            ComponentFactory.Resolve<QuickStartViewModel>().IsQuickRegister = false;
            _navigationService.NavigateTo(ScreenIdentifier.QuickStart);
        }

        private void OnRegisterCancelCommand()
        {
            _navigationService.NavigateTo(ScreenIdentifier.Login);
        }

        #endregion
    }
}
