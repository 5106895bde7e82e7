/*
 * Declares the app-side manager over the authentication calls. It exposes the current manager
 * name, user and team ids and the admin flag, and wraps each remote call in a method that takes
 * and returns the same Json type. Reset and SetNewUser are synchronous and change the held user
 * state, while the rest return tasks.
 */
using System;
using System.Threading.Tasks;

using GALBERIX.Core.Json;

namespace GALBERIX.Core
{
    public interface IAuthenticationManager
    {
        string ManagerName { get; }

        Guid UserId { get; }

        Guid TeamId { get; }

		bool IsAdmin { get; }

        void Reset();
        Task<JsonUser> Authenticate(JsonUser user);

        void SetNewUser(JsonUser user);

        Task<JsonNameValidation> ValidateManagerName(JsonNameValidation nameValidation);

        Task<JsonAppVersion> GetCurrentAppVersion(JsonAppVersion appVersion);

        Task<JsonPurchase> VerifyPurchase(JsonPurchase purchase);

        Task<JsonDate> GetDate(JsonDate date);

        Task<JsonPurchase> ActivateCode(JsonPurchase purchase);

        /// <summary>
        /// Pairs with the FacebookAssign endpoint even though the name differs.
        /// </summary>
        Task<JsonUser> LoadFacebookAssign(JsonUser jsonUser);

        Task<JsonPunishment> CheckPunishments(JsonPunishment punishment);

        Task<JsonDefinitions> GetDefinitions(JsonDefinitions definitions);

        Task<JsonPackages> GetActivePackages(JsonPackages jsonPackage);

        Task<JsonPackages> GetAllPackages(JsonPackages jsonPackage);

        Task<JsonSettings> GetSettings(JsonSettings costs);

        /// <summary>
        /// Takes no argument, unlike IAuthenticationApi.GetPreferences, which needs a body, so the
        /// implementation decides what request it sends.
        /// </summary>
        Task<JsonPreferences> GetPreferences();

        Task<JsonPreferences> SavePreferences(JsonPreferences preferences);
    }
}
