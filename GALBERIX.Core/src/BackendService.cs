/*
 * Base for backend services that need a session token. CallApi wraps one Refit endpoint call with
 * login, request stamping, signing, error popups and retries. Before each attempt,
 * CheckAuthentication logs in through the shared IAuthService when its token is empty and copies
 * the token into the request. An Unauthorized or SecurityLockout reply resets that token, so the
 * next attempt logs in afresh. A subclass can skip the token step by overriding
 * ShouldCheckAuthentication.
 */
using System;
using System.Net;
using System.Threading.Tasks;

namespace GALBERIX.Core
{
    public abstract class BackendService<T> : BaseBackendService<T> where T : class
    {
        private readonly IAuthService _authService;

        protected virtual bool ShouldCheckAuthentication => true;

        protected BackendService()
        {
            _authService = ComponentFactory.Resolve<IAuthService>();
        }

        protected async Task CheckAuthentication(IRequestObject request)
        {
            await CheckNetworkState();
            if (string.IsNullOrEmpty(_authService.Token))
            {
                var authResult = await _authService.Login();
                // A reply counts as a failure either when its status is not OK or when it carries
                // an error message, even if the status is OK. On failure the method returns
                // without setting request.Token, and CallApi goes on to send the request anyway.
                if (authResult.Status != ResponseStatus.OK || !string.IsNullOrEmpty(authResult.ErrorMessage))
                {
                    await _popupService.ShowErrorMessageAsync(authResult.ErrorMessage, Character.Anna);
                    return;
                }
            }
            request.Token = _authService.Token;
        }

        /// <summary>
        /// The endpoint receives the request, the app version and OfferBonusCases. If no request is
        /// given, a default TRequest is created.
        /// </summary>
        protected async Task<TResult> CallApi<TRequest, TResult>(Func<TRequest, string, string, Task<TResult>> endPoint,
            TRequest request = null, bool showErrorMessage = true)
            where TRequest : class, IRequestObject, new()
            where TResult : class, IResponseObject, new()
        {
            if (request == null)
                request = new TRequest();

            TResult result = null;
            int counter = 0;
            while (result == null)
            {
                bool serverError = false;
                if (ShouldCheckAuthentication)
                {
                    await CheckAuthentication(request);
                }

                // Stamping and signing run on every attempt, after the token step, so a token
                // obtained after a Reset is in the request before Sign sees it.
                PrepareRequest(request);
                Sign(request);

                try
                {
                    result = await endPoint.Invoke(request, _deviceService.AppVersion, OfferBonusCases);
                }
                catch (Refit.ApiException ex)
                {
                    AppAnalytics.Instance.TrackError(ex);

                    // Only an HTTP 500 marks a server error. Other failures are tracked and then
                    // retried.
                    if (ex.StatusCode == HttpStatusCode.InternalServerError)
                    {
                        serverError = true;
                    }
                }
                catch (Exception ex)
                {
                    AppAnalytics.Instance.TrackError(ex);
                }

                if (showErrorMessage)
                {
                    await _popupService.ShowErrorIfAny(result, Character.Coach);
                }

                // Unauthorized and SecurityLockout replies clear the shared token and are treated
                // like no reply, so the loop logs in and tries again.
                if (result?.Status == ResponseStatus.Unauthorized
                    || result?.Status == ResponseStatus.SecurityLockout)
                {
                    _authService.Reset();
                    result = null;
                }
                else if (result != null)
                {
                    break;
                }

                // The counter counts failed attempts, including auth resets. After the sixth
                // failure in a row it goes back to 0. Silent calls then stop and return null.
                // Otherwise a generic popup is shown, and the call returns null if the last
                // failure was a 500, or retries another six times if not.
                counter++;
                if (counter > 5)
                {
                    counter = 0;
                    if (!showErrorMessage)
                        break;

                    await _popupService.ShowErrorMessageAsync("", Character.Coach);
                    if (serverError)
                        return null;
                }
            }

            return result;
        }
    }
}
