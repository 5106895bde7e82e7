/*
 * Declares a Refit client for account, purchase, settings and preference calls. Every method is a
 * POST that serializes its argument as the JSON body, sends the version and capabilities strings
 * as headers, and deserializes the reply into the same Json type it sent. Even read-style calls
 * such as GetDate, GetDefinitions and GetPreferences go out as POST with a body. Callers therefore
 * build a request object of the reply's type, fill the fields the server reads, and receive a new
 * instance back.
 */
using System.Threading.Tasks;
using Refit;
using GALBERIX.Core.Json;

namespace GALBERIX.Core
{
    public interface IAuthenticationApi
    {
        /// <summary>
        /// The method is called Authenticate but posts to the /Login route. IAuthApi.Login also
        /// uses that relative path, and which server answers depends on the base address each
        /// client is built with.
        /// </summary>
        [Post("/Login")]
        Task<JsonUser> Authenticate([Body] JsonUser user, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

        [Post("/GetCurrentAppVersion")]
        Task<JsonAppVersion> GetCurrentAppVersion([Body] JsonAppVersion appVersion, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

        [Post("/VerifyPurchase")]
        Task<JsonPurchase> VerifyPurchase([Body] JsonPurchase purchase, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

        [Post("/GetDate")]
        Task<JsonDate> GetDate([Body] JsonDate date, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

        [Post("/ActivateCode")]
        Task<JsonPurchase> ActivateCode([Body] JsonPurchase purchase, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

        [Post("/FacebookAssign")]
        Task<JsonUser> FacebookAssign([Body] JsonUser user, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

        [Post("/ValidateManagerName")]
        Task<JsonNameValidation> ValidateManagerName([Body] JsonNameValidation nameValidation, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

        [Post("/GetDefinitions")]
        Task<JsonDefinitions> GetDefinitions([Body] JsonDefinitions definitions, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

        [Post("/CheckPunishments")]
        Task<JsonPunishment> CheckPunishments([Body] JsonPunishment punishment, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

        /// <summary>
        /// The route carries a trailing 2 that the method name lacks. A rename on either side must
        /// keep the attribute string as the server expects it, because Refit uses only the
        /// attribute path.
        /// </summary>
        [Post("/GetActivePackages2")]
        Task<JsonPackages> GetActivePackages([Body] JsonPackages jsonPackages, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

        /// <summary>
        /// Like GetActivePackages, this sends and returns JsonPackages. Only the route differs, and
        /// it also ends in 2.
        /// </summary>
        [Post("/GetAllPackages2")]
        Task<JsonPackages> GetAllPackages([Body] JsonPackages jsonPackages, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

        /// <summary>
        /// The route ends in 2 while the method name does not.
        /// </summary>
        [Post("/GetSettings2")]
        Task<JsonSettings> GetSettings([Body] JsonSettings costs, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

        [Post("/GetPreferences")]
        Task<JsonPreferences> GetPreferences([Body] JsonPreferences costs, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

        /// <summary>
        /// Posts the preferences object and expects the stored preferences back in the same type.
        /// </summary>
        [Post("/SavePreferences")]
        Task<JsonPreferences> SavePreferences([Body] JsonPreferences costs, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);
    }
}
