/*
 * Refit client for user endpoints: each call posts its body with version and capabilities headers.
 * Three calls send only a bare RequestObject, while SavePreferences and UpdateUser send their own
 * request types.
 */
using System.Threading.Tasks;
using Refit;

namespace GALBERIX.Core
{
    public interface IUserApi
    {
        /// <summary>
        /// Returns a ValueResponse, whereas IUserService.ClaimDailyReward hands back a plain
        /// decimal.
        /// </summary>
        [Post("/ClaimDailyReward")]
        Task<ValueResponse> ClaimDailyReward([Body]RequestObject request, [Header("x-goaltactics-version")]string version, [Header("x-goaltactics-capabilities")]string capabilities);

        [Post("/GetHelpshiftUserInfo")]
        Task<HelpshiftUserResponse> GetHelpshiftUserInfo([Body]RequestObject request, [Header("x-goaltactics-version")]string version, [Header("x-goaltactics-capabilities")]string capabilities);

        [Post("/GetPreferences")]
        Task<PreferencesResponse> GetPreferences([Body]RequestObject request, [Header("x-goaltactics-version")]string version, [Header("x-goaltactics-capabilities")]string capabilities);

        /// <summary>
        /// Answers with the base ResponseObject, which holds only Status and ErrorMessage;
        /// IUserService.SavePreferences returns a bool instead.
        /// </summary>
        [Post("/SavePreferences")]
        Task<ResponseObject> SavePreferences([Body]PreferencesRequest request, [Header("x-goaltactics-version")]string version, [Header("x-goaltactics-capabilities")]string capabilities);

        [Post("/UpdateUser")]
        Task<UpdateUserResponse> UpdateUser([Body]UpdateUserRequest request, [Header("x-goaltactics-version")]string version, [Header("x-goaltactics-capabilities")]string capabilities);

    }
}
