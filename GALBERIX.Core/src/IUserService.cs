/*
 * User operations without header arguments that return simple values: a decimal for the daily
 * reward and a bool for saving preferences and updating the user.
 */
using System.Threading.Tasks;

namespace GALBERIX.Core
{
    public interface IUserService
    {
        Task<decimal> ClaimDailyReward();

        /// <summary>
        /// forceReload defaults to false when omitted.
        /// </summary>
        Task<HelpshiftUserResponse> GetHelpshiftUserInfo(bool forceReload = false);

        Task<PreferencesResponse> GetPreferences();

        Task<bool> SavePreferences(PreferencesRequest request);

        Task<bool> UpdateUser(UserData userData);

        Task<bool> ShowUpdateUserPopup(UserData userData);
    }
}
