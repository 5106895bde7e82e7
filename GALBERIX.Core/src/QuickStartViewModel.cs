/*
 * Handles the last registration step, where the user names a team and picks a country. Start
 * registers the account in one of three ways chosen by IsQuickRegister and FaceboookId, saves the
 * returned credentials, logs in and opens the club screen. If any step fails, it only clears the
 * busy flag and stays on this screen. Other screens set IsQuickRegister and FaceboookId on the
 * instance they resolve from ComponentFactory before navigating here, and Update copies the
 * country chosen on the country selection screen.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using GALBERIX.Core;

namespace GALBERIX.Core
{
    public class QuickStartViewModel : BaseViewModel
    {
        private string _teamName;
        private CountryData _selectedCountry;
        private string _backButtonText;
        private bool _isQuickRegister;
        private string _facebookId;

        private readonly INavigationService _navigationService;
        private readonly IRegisterService _registerService;
        private readonly ICredentialService _credentialService;
        private readonly IAuthService _authService;

        public ICommand BackCommand { get; }
        public ICommand SelectCountryCommand { get; }
        public AsyncCommand StartCommand { get; }

        /// <summary>
        /// The setter raises CanExecuteChanged itself because this class does not override
        /// OnPropertyChanged.
        /// </summary>
        public string TeamName
        {
            get => _teamName;
            set
            {
                Set(ref _teamName, value);
                StartCommand.RaiseCanExecuteChanged();
            }
        }

        public CountryData SelectedCountry
        {
            get => _selectedCountry;
            set
            {
                Set(ref _selectedCountry, value);
                StartCommand.RaiseCanExecuteChanged();
            }
        }

        public string BackButtonText
        {
            get => _backButtonText;
            set => Set(ref _backButtonText, value);
        }

        /// <summary>
        /// The flag also picks the back button label and the back target, which is the login screen
        /// when quick registering and the registration form otherwise.
        /// </summary>
        public bool IsQuickRegister
        {
            get => _isQuickRegister;
            set
            {
                Set(ref _isQuickRegister, value);
                BackButtonText = _isQuickRegister ? "SignInSignUp".Translate() : "Back".Translate();
            }
        }

        public string FaceboookId
        {
            get => _facebookId;
            set => Set(ref _facebookId, value);
        }

        #region Constructors

        public QuickStartViewModel(INavigationService navigationService, IRegisterService registerService,
            ICredentialService credentialService, IAuthService authService)
        {
            _navigationService = navigationService;
            _registerService = registerService;
            _credentialService = credentialService;
            _authService = authService;
            BackCommand = new Command(OnBackCommand);
            SelectCountryCommand = new Command(OnSelectCountryCommand);
            StartCommand = new AsyncCommand(OnStart, IsStartEnabled);
            // The setter always recomputes BackButtonText, so this also gives the label its first
            // value.
            IsQuickRegister = true;
        }

        #endregion

        /// <summary>
        /// The trimmed team name needs at least three characters, so "  ab " fails and "abc"
        /// passes, and a country must be selected.
        /// </summary>
        private bool IsStartEnabled() => !string.IsNullOrEmpty(TeamName) && TeamName.Trim().Length > 2 && SelectedCountry != null;

        private async Task OnStart()
        {
            IsBusy = true;

            AuthRequest loginDetails = await RegisterUserBySelectedWay();
            if (loginDetails == null)
            {
                IsBusy = false;
                return;
            }

            // Credentials are saved before the parameterless Login call, and a failed save stops
            // the flow before that call is made.
            var isCredentialsSaved = await _credentialService.SaveCredentials(loginDetails);

            if (!isCredentialsSaved)
            {
                IsBusy = false;
                return;
            }

            var loginResponse = await _authService.Login();

            if (loginResponse.Status != ResponseStatus.OK)
            {
                IsBusy = false;
                return;
            }

            IsBusy = false;
            ShellViewModel.IsLoadingScreenVisisble = true;
            _navigationService.NavigateTo(ScreenIdentifier.Club);
        }

        private async Task<AuthRequest> RegisterUserBySelectedWay()
        {
            AuthRequest loginDetails;
            //  Three ways of registering:
            //      - as an guest
            //      - as a registered user (login/password)
            //      - as an facebook user (facebookID)
            if (IsQuickRegister && !string.IsNullOrEmpty(FaceboookId))
            {
                loginDetails = await RegisterViaFacebook();
            }
            else if (IsQuickRegister)
            {
                loginDetails = await RegisterAsGuest();
            }
            else
            {
                loginDetails = await RegistrerViaLoginAndPassword();
            }

            return loginDetails;
        }

        private async Task<AuthRequest> RegisterViaFacebook()
        {
            var request = new RegisterRequest()
            {
                AuthMethod = (int)AuthMethod.Facebook,
                TeamName = TeamName.Trim(),
                CountryId = SelectedCountry.Id,
                AuthId = FaceboookId
            };

            if(await RegisterBy(request) == null)
            {
                return null;
            }

            // The later login uses the Facebook method and id.
            return new AuthRequest
            {
                AuthMethod = request.AuthMethod,
                AuthId = FaceboookId
            };
        }

        private async Task<AuthRequest> RegistrerViaLoginAndPassword()
        {
            // Reads Login and Password from the RegisterNewPlayerViewModel resolved from
            // ComponentFactory, which holds what was typed on the registration form, and the
            // password is sent as its CreateMD5 hash.
            var viewModel = ComponentFactory.Resolve<RegisterNewPlayerViewModel>();
            var cryptService = ComponentFactory.Resolve<ICrypterService>();
            var request = new RegisterRequest()
            {
                AuthMethod = (int) AuthMethod.LoginAndPassword,
                TeamName = TeamName.Trim(),
                CountryId = SelectedCountry.Id,
                Login = viewModel.Login,
                Password = cryptService.CreateMD5(viewModel.Password)
            };

            var registerResponse = await RegisterBy(request);

            if (registerResponse == null)
            {
                return null;
            }

            // Login credentials come from the register response, not from the form.
            return new AuthRequest
            {
                AuthMethod = request.AuthMethod,
                Login = registerResponse.Login,
                Password = registerResponse.Password
            };
        }

        private async Task<AuthRequest> RegisterAsGuest()
        {
            // AuthMethod is not set for guests, so the returned AuthRequest carries the request's
            // default value.
            var request = new RegisterRequest()
            {
                IsGuest = true,
                TeamName = TeamName.Trim(),
                CountryId = SelectedCountry.Id,
            };

            var registerResponse = await RegisterBy(request);

            if (registerResponse == null)
            {
                return null;
            }

            return new AuthRequest {AuthMethod = request.AuthMethod, Login = registerResponse.Login,
                Password = registerResponse.Password};
        }

        private async Task<RegisterResponse> RegisterBy(RegisterRequest request)
        {
            var registerResponse = await _registerService.Register(request);

            // Any non-OK status becomes null, which each caller treats as a failure.
            return registerResponse.Status != ResponseStatus.OK ? null : registerResponse;
        }

        private void OnBackCommand()
        {
            _navigationService.NavigateTo(IsQuickRegister ? ScreenIdentifier.Login : ScreenIdentifier.RegisterNewPlayer);
        }

        private void OnSelectCountryCommand()
        {
            _navigationService.NavigateTo(ScreenIdentifier.CountrySelection);
        }

        public override Task Update()
        {
            Title = GALBERIX.Core.StringExtension.Translate("QuickStartTitle");
            IsBusy = false;

            var countryVm = ComponentFactory.Resolve<CountrySelectionViewModel>();
            // If the country screen never loaded its list, this is null and Start stays disabled.
            SelectedCountry = countryVm.SelectedCountry;
            ShellViewModel.IsLoadingScreenVisisble = false;

            return base.Update();
        }
    }
}
