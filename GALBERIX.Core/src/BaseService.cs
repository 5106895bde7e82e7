using System;
using System.Globalization;
using System.Threading.Tasks;
using GALBERIX.Core.Json;
using Refit;

using Xamarin.Essentials;

namespace GALBERIX.Core
{
    public abstract class BaseService<T>
    {
        /// <summary>
        /// The API
        /// </summary>
        protected T _api;

        private const int MaxTries = 3;

        private readonly IPopupService _popupService;
        protected readonly IDeviceService _deviceService;
        protected readonly ICoreHelperService _coreHelperService;
        protected readonly ICrypterService _crypterService;
        protected readonly IAuthService _authService;

        /// <summary>
        /// Gets the name of the service.
        /// </summary>
        /// <value>The name of the service.</value>
        protected abstract string ServiceName { get; }

        public BaseService(ICoreHelperService coreHelperService, ICrypterService crypterService, IDeviceService deviceService, IPopupService popupService, IAuthService authService)
        {
            _deviceService = deviceService;
            _popupService = popupService;
            _coreHelperService = coreHelperService;
            _crypterService = crypterService;
            _authService = authService;
            _api = GenerateApi(URLHelper.BaseServiceUrl + ServiceName);
        }

        /// <summary>
        /// Generates the API.
        /// </summary>
        private static T GenerateApi(string url)
        {
            var settings = new RefitSettings(new NewtonsoftJsonContentSerializer());
            return RestService.For<T>(url, settings);
        }

        /// <summary>
        /// Executes the API call and authenticates if necessary
        /// </summary>
        /// <typeparam name="TResult">The type of the t result.</typeparam>
        /// <param name="serviceObject">The service object.</param>
        /// <param name="endpoint">The endpoint to send the request to</param>
        /// <returns>Task&lt;TResult&gt;.</returns>
        protected async Task<TResult> ExecuteApiAsync<TResult>(TResult serviceObject, Func<TResult, string, string, Task<TResult>> endpoint)
                    where TResult : IServiceObject
        {
            // Keep asking the user to connect while we do not have Internet.
            while (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                await _popupService.ShowErrorMessageAsync("Please connect to Internet", Character.Anna);
            }

            var result = default(TResult);
            var needToRequest = true;
            var tries = 0;
            while (needToRequest)
            {
                // For now let's try to log in all the requests.
                await CheckAuthentication(serviceObject);
                serviceObject.Culture = CultureInfo.CurrentUICulture.Name;
                serviceObject.Locale = _deviceService.GetLocale();
                serviceObject.UtcOffset = TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).ToString();

                // Sign the request.
                _crypterService.Sign(serviceObject);

                try
                {
                    result = await endpoint(serviceObject, _deviceService.AppVersion, "youthlist,htmligm,friendlist,indtrainings");
                }
                catch (ApiException ex)
                {
                    AppAnalytics.Instance.TrackError(ex);
                }
                catch (Exception ex)
                {
                    AppAnalytics.Instance.TrackError(ex);
                }
                needToRequest = result == null;

                if (needToRequest)
                {
                    await _popupService.ShowErrorMessageAsync("", Character.Anna);

                    // Error
                    _authService.Reset();
                    // After the last try the caller gets null.
                    needToRequest = ++tries < MaxTries;
                }
            }
            return result;
        }



        /// <summary>
        /// Checks the authentication.
        /// </summary>
        /// <param name="request">The request.</param>
        protected async Task CheckAuthentication(IRequestObject request)
        {
            if (string.IsNullOrEmpty(_coreHelperService.JsonUser?.Token ?? null))
            {
                request.Token = string.Empty;
                return;
            }

            if (string.IsNullOrEmpty(_authService.Token))
            {
                // Authenticate silently.
                var loginResponse = await _authService.Login();
                if (loginResponse.Status != ResponseStatus.OK || !string.IsNullOrEmpty(loginResponse.ErrorMessage))
                {
                    await _popupService.ShowErrorMessageAsync(loginResponse.ErrorMessage, Character.Anna);
                    return;
                }
            }
            request.Token = _authService.Token;
            if (_coreHelperService.JsonUser != null)
            {
                _coreHelperService.JsonUser.Token = _authService.Token;
            }
        }
    }
}
