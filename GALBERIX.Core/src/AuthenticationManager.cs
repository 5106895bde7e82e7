using GALBERIX.Core.Json;

using System;
using System.Threading.Tasks;

using Xamarin.Essentials;

namespace GALBERIX.Core
{
    public class AuthenticationManager : BaseService<IAuthenticationApi>, IAuthenticationManager
    {
        /// <summary>
        /// Gets the name of the manager.
        /// </summary>
        /// <value>
        /// The name of the manager.
        /// </value>
        public string ManagerName { get; private set; }

        /// <summary>
        /// Gets the team identifier.
        /// </summary>
        /// <value>
        /// The team identifier.
        /// </value>
        public Guid TeamId { get; private set; }

        /// <summary>
        /// Gets the user identifier.
        /// </summary>
        /// <value>
        /// The user identifier.
        /// </value>
        public Guid UserId { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance is an admin.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is an admin; otherwise, <c>false</c>.
        /// </value>
        public bool IsAdmin { get; private set; }

        /// <inheritdoc />
        protected override string ServiceName => $"{GameServices.AuthenticationService}.svc";

        public AuthenticationManager(ICoreHelperService coreHelperService, ICrypterService crypterService, IDeviceService deviceService, IPopupService popupService, IAuthService authService
            ) : base(coreHelperService, crypterService, deviceService, popupService, authService
                ) { }

        public void Reset()
        {
            _authService.Token = string.Empty;
            TeamId = Guid.Empty;
            UserId = Guid.Empty;
            ManagerName = null;
            IsAdmin = false;
        }

        /// <summary>
        /// Sends a request to login a member
        /// </summary>
        /// <param name="user">The user.</param>
        /// <returns>Task&lt;JsonUser&gt;.</returns>
        public async Task<JsonUser> Authenticate(JsonUser user)
        {
            var loggedInUser = await ExecuteApiAsync(user, _api.Authenticate);

            if (loggedInUser != null)
            {
                SetNewUser(loggedInUser);
            }
            return loggedInUser;
        }

        /// <summary>
        /// Sets the new user.
        /// </summary>
        /// <param name="user">The user.</param>
        public void SetNewUser(JsonUser user)
        {
            _authService.Token = user.Token;
            UserId = user.ID;
            TeamId = user.TeamID;
            ManagerName = user.ManagerName;
            IsAdmin = user.IsAdmin;
            _coreHelperService.JsonUser = user;
            AppAnalytics.Instance.SetUserId(UserId);
            AppAnalytics.Instance.TrackUserLevel(user.Level);
            ComponentFactory.Resolve<IAdService>().SetUserId(UserId);
        }

        /// <summary>
        /// Sends a request to check current app version
        /// </summary>
        /// <param name="appVersion">The app version.</param>
        /// <returns>Task&lt;JsonAppVersion&gt;.</returns>
        public async Task<JsonAppVersion> GetCurrentAppVersion(JsonAppVersion appVersion)
        {
            return await ExecuteApiAsync(appVersion, _api.GetCurrentAppVersion);
        }

        /// <summary>
        /// Sends a request to verify a purchase
        /// </summary>
        /// <param name="purchase">The purchase.</param>
        /// <returns>Task&lt;JsonPurchase&gt;.</returns>
        public async Task<JsonPurchase> VerifyPurchase(JsonPurchase purchase)
        {
            return await ExecuteApiAsync(purchase, _api.VerifyPurchase);
        }

        /// <summary>
        /// Sends a request to check if there are any active punishments for this user.
        /// </summary>
        /// <param name="punishment">The punishment.</param>
        /// <returns>Task&lt;JsonPunishment&gt;.</returns>
        public async Task<JsonPunishment> CheckPunishments(JsonPunishment punishment)
        {
            return await ExecuteApiAsync(punishment, _api.CheckPunishments);
        }

        /// <summary>
        /// Sends a request to get the server date.
        /// </summary>
        /// <param name="date">The date.</param>
        /// <returns>Task&lt;JsonDate&gt;.</returns>
        public async Task<JsonDate> GetDate(JsonDate date)
        {
            var result = await ExecuteApiAsync(date, _api.GetDate);
            if (result != null)
            {
                _coreHelperService.JsonDate = result;
            }
            return result;
        }

        /// <summary>
        /// Sends a request to activate a purchase code for a package
        /// </summary>
        /// <param name="purchase">The purchase.</param>
        /// <returns>Task&lt;JsonPurchase&gt;.</returns>
        public async Task<JsonPurchase> ActivateCode(JsonPurchase purchase)
        {
            return await ExecuteApiAsync(purchase, _api.ActivateCode);
        }

        /// <summary>
        /// Sends a request to assign a facebook id.
        /// </summary>
        /// <param name="jsonUser">The json user.</param>
        /// <returns>Task&lt;JsonUser&gt;.</returns>
        public async Task<JsonUser> LoadFacebookAssign(JsonUser jsonUser)
        {
            return await ExecuteApiAsync(jsonUser, _api.FacebookAssign);
        }

        /// <summary>
        /// Sends a request to validate manager name
        /// </summary>
        /// <param name="nameValidation">The name validation.</param>
        /// <returns>Task&lt;JsonNameValidation&gt;.</returns>
        public async Task<JsonNameValidation> ValidateManagerName(JsonNameValidation nameValidation)
        {
            return await ExecuteApiAsync(nameValidation, _api.ValidateManagerName);
        }

        /// <summary>
        /// Sends a request to get the definitions.
        /// </summary>
        /// <param name="definitions">The definitions.</param>
        /// <returns>Task&lt;JsonDefinitions&gt;.</returns>
        public async Task<JsonDefinitions> GetDefinitions(JsonDefinitions definitions)
        {
            return await ExecuteApiAsync(definitions, _api.GetDefinitions);
        }

        /// <summary>
        /// Sends a request to get the Active packages.
        /// </summary>
        /// <param name="jsonPackages">The json packages.</param>
        /// <returns>Task&lt;JsonPackages&gt;.</returns>
        public async Task<JsonPackages> GetActivePackages(JsonPackages jsonPackages)
        {
            return await ExecuteApiAsync(jsonPackages, _api.GetActivePackages);
        }

        /// <summary>
        /// Sends a request to get all packages.
        /// </summary>
        /// <param name="jsonPackages">The json packages.</param>
        /// <returns>Task&lt;JsonPackages&gt;.</returns>
        public async Task<JsonPackages> GetAllPackages(JsonPackages jsonPackages)
        {
            return await ExecuteApiAsync(jsonPackages, _api.GetAllPackages);
        }

        /// <summary>
        /// Sends a request to get server settings.
        /// </summary>
        /// <param name="settings">The settings.</param>
        /// <returns>Task&lt;JsonSettings&gt;.</returns>
        public async Task<JsonSettings> GetSettings(JsonSettings settings)
        {
            var result = await ExecuteApiAsync(settings, _api.GetSettings);
            if (result != null && string.IsNullOrEmpty(result.ErrorMessage))
            {
                _coreHelperService.JsonSettings = result;
            }
            return result;
        }

        /// <summary>
        /// Sends a request to get the preferences.
        /// </summary>
        /// <returns>Task&lt;JsonPreferences&gt;.</returns>
        public async Task<JsonPreferences> GetPreferences()
        {
            var preferences = new JsonPreferences();
            return await ExecuteApiAsync(preferences, _api.GetPreferences);
        }

        /// <summary>
        /// Sends a request to store latest preferences .
        /// </summary>
        /// <param name="preferences">The preferences.</param>
        /// <returns>Task&lt;JsonPreferences&gt;.</returns>
        public async Task<JsonPreferences> SavePreferences(JsonPreferences preferences)
        {
            return await ExecuteApiAsync(preferences, _api.SavePreferences);
        }

    }
}
