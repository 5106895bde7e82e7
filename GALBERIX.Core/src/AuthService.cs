/*
 * Logs the user in against the backend's Authentication service and keeps the resulting token and
 * admin flag for the other services. Each of the three Login overloads builds or loads an
 * AuthRequest and passes it to LoginInternal. LoginInternal stamps and signs the request, waits
 * for network, then repeats the call until some response arrives. On an OK status it stores the
 * token, updates analytics, subscribes to the user's notification channel and saves the request as
 * the stored credentials. Reset empties the token, so BackendService.CheckAuthentication logs in
 * again before its next call.
 */
using System.Threading.Tasks;
using GALBERIX.Core.Json.Member;
using Xamarin.Essentials;
using System;
using GALBERIX.Core.Services;

namespace GALBERIX.Core
{
    public class AuthService : BaseBackendService<IAuthApi>, IAuthService
    {
        private readonly ICredentialService _credentialService;

        protected override string ServiceUrl => URLHelper.NewBackendUrl + "api/";
        protected override string ServiceName => "Authentication";


        public string Token { get; set; }

        public bool IsAdmin { get; private set; }


        public AuthService()
        {
            // The token starts non-empty, so BackendService.CheckAuthentication does not log in by
            // itself until Reset empties it or a Login call replaces it.
            Token = "000";
            _credentialService = ComponentFactory.Resolve<ICredentialService>();
        }

        public async Task<AuthResponse> Login()
        {
            var request = await _credentialService.GetCredentials();

            var isValid = false;
            // AuthMethod is stored as an int and cast here. Any method outside the three cases
            // leaves isValid false, so the request is rejected locally without a server call.
            switch ((AuthMethod)request.AuthMethod)
            {
                case AuthMethod.LoginAndPassword:
                    isValid = !string.IsNullOrEmpty(request.Login) && !string.IsNullOrEmpty(request.Password);
                    break;
                case AuthMethod.Facebook:
                case AuthMethod.Google:
                    isValid = !string.IsNullOrEmpty(request.AuthId);
                    break;
            }

            if (!isValid)
            {
                // The request is rejected here without calling the server.
                return new AuthResponse { Status = ResponseStatus.InvalidRequest};
            }

            return await LoginInternal(request);
        }

        public async Task<AuthResponse> Login(string authId, AuthMethod method)
        {
            var request = new AuthRequest {AuthId = authId, AuthMethod = (int)method};

            return await LoginInternal(request);
        }

        public async Task<AuthResponse> Login(string login, string password)
        {
            // The password is hashed before it is sent. On success, SaveCredentials stores this
            // hashed form, and Login() later resends the stored value unchanged, so it is never
            // hashed twice.
            var md5Pass = _crypterService.CreateMD5(password);
            var request = new AuthRequest { Login = login, Password = md5Pass, AuthMethod = (int)AuthMethod.LoginAndPassword};

            return await LoginInternal(request);
        }

        private async Task<AuthResponse> LoginInternal(AuthRequest request)
        {
            // The request gets locale, platform and culture before Sign, so those fields are set
            // when Sign receives it.
            PrepareRequest(request);
            Sign(request);

            await CheckNetworkState();

            AuthResponse result = null;
            // There is no retry limit. An exception leaves result null, is tracked and passed to
            // ShowErrorIfAny, and the loop calls the API again until it returns a non-null
            // response.
            while (result == null)
            {
                try
                {
                    result = await _api.Login(request, _deviceService.AppVersion, OfferBonusCases);
                }
                catch (Refit.ApiException ex)
                {
                    AppAnalytics.Instance.TrackError(ex);
                }
                catch (Exception ex)
                {
                    AppAnalytics.Instance.TrackError(ex);}
                await _popupService.ShowErrorIfAny(result, Character.Coach);
            }

            // A non-OK response is returned as is and leaves Token and IsAdmin unchanged.
            if(result.Status == ResponseStatus.OK)
            {
                Token = result.Token;
                IsAdmin = result.IsAdmin;
                Log.Info($"User is admin = {IsAdmin}");
                AppAnalytics.Instance.SetUserId(result.UserId);
                AppAnalytics.Instance.TrackUserLevel(result.Level);

                // The channel name is the user id as a string in lower case.
                ComponentFactory.Resolve<INotificationManager>().SubscribeToChannel(result.UserId.ToString().ToLower());
                await _credentialService.SaveCredentials(request);
            }

            return result;
        }

        public void Reset()
        {
            Token = string.Empty;
        }
    }
}
