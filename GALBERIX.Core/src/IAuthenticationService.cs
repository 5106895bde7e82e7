/*
 * Declares a higher-level authentication flow that checks for an existing login, runs a
 * callback-driven login and checks Facebook assignment.
 */
using System;
using System.Threading.Tasks;

using GALBERIX.Core.Json;

namespace GALBERIX.Core
{
    public interface IAuthenticationService
    {
        Task<JsonUser> CheckForAuthentication();

        /// <summary>
        /// Reports progress through callbacks instead of a result: separate actions run for start,
        /// finish, success and failure. The two flags choose between a user login and skipping the
        /// credential check. facebookId and appleId default to null when the login is not by those
        /// ids.
        /// </summary>
        Task Authenticate(string managerName, string password, Action successCallback, Action failedCallback, bool userLogin, bool byPassCredentialsCheck, Action onAuthenticating, Action onAuthenticationFinish, Action onAuthenticationSuccess, Action OnAuthenticationFailed, string facebookId = null, string appleId = null);
        Action SuccessCallback { get; set; }

        Task<bool> FacebookAssigned(string facebookUserId);

        Task<JsonDefinitions> GetDefinitions(JsonDefinitions definitions);
    }
}
