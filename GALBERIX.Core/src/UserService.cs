/*
 * Handles user account calls to the new backend: the daily reward, Helpshift user info,
 * preferences and profile updates. GetHelpshiftUserInfo caches the last OK reply in
 * _helpshiftUserData, and ShowUpdateUserPopup later patches that cache with a new manager name.
 * ShowUpdateUserPopup gathers edits in a popup and sends them through UpdateUser. UpdateUser shows
 * progress, shows any reward popup and refreshes the stored credentials. Finally the new name and
 * email are copied back into the caller's UserData.
 */
using Xamarin.Essentials;
using GALBERIX.Core.Services;
using System;
using System.Threading.Tasks;

namespace GALBERIX.Core
{
    public class UserService : NewBackendService<IUserApi>, IUserService
    {
        /// <summary>
        /// Caches only an OK reply; null means there is nothing cached yet or the last fetch
        /// failed.
        /// </summary>
        private HelpshiftUserResponse _helpshiftUserData;

        protected override string ServiceName { get { return "User"; } }

        public async Task<decimal> ClaimDailyReward()
        {
            var response = await CallApi(_api.ClaimDailyReward, new RequestObject(), false);
            // A null or non-OK reply yields zero, so callers cannot tell a failed claim from a
            // zero reward.
            return response != null && response.Status == ResponseStatus.OK ? response.Value : decimal.Zero;
        }

        public async Task<HelpshiftUserResponse> GetHelpshiftUserInfo(bool forceReload = false)
        {
            // The cache is dropped when forced or when it holds no OK reply. The server is then
            // queried, and only an OK answer is stored. A failed fetch therefore returns null
            // rather than the failed response. For example, an OK first call is reused later,
            // while a forced reload that fails returns null.
            if (forceReload || _helpshiftUserData?.Status != ResponseStatus.OK)
            {
                _helpshiftUserData = null;
            }

            HelpshiftUserResponse response = _helpshiftUserData;
            if (response == null)
            {
                response = await CallApi(_api.GetHelpshiftUserInfo, new RequestObject(), false);
            }

            if (response?.Status == ResponseStatus.OK)
            {
                _helpshiftUserData = response;
            }

            return _helpshiftUserData;
        }

        public async Task<PreferencesResponse> GetPreferences()
        {
            return await CallApi(_api.GetPreferences, new RequestObject(), false);
        }

        public async Task<bool> SavePreferences(PreferencesRequest request)
        {
            var response = await CallApi(_api.SavePreferences, request, false);
            // Returns true only for an OK status; a null reply counts as failure.
            return response?.Status == ResponseStatus.OK;
        }

        private async Task<UpdateUserResponse> UpdateUser(UpdateUserRequest request)
        {
            return await CallApi(_api.UpdateUser, request);
        }

        public async Task<bool> UpdateUser(UserData userData)
        {
            IShell shell = ComponentFactory.Resolve<IShell>();
            shell.StartProgress();

            UpdateUserResponse response = await UpdateUser(new UpdateUserRequest { UserData = userData });

            shell.StopProgress();

            if ((response == null) || (response.Status != ResponseStatus.OK))
            {
                return false;
            }

            // If both rewards are positive, the email message is chosen but the stars shown are
            // their sum; for example, 10 + 15 gives 25. The cast to int drops any fraction.
            if ((response.EmailReward > decimal.Zero) || (response.FacebookReward > decimal.Zero))
            {
                string translateKey = (response.EmailReward > decimal.Zero ? "ShopSetEmail" : "ShopSetFacebook").Translate();
                var popup = new TutorialPopupViewModel("ShopSuccessTitle".Translate(), translateKey, new ProductData { GTStars = (int)(response.EmailReward + response.FacebookReward) });
                await ComponentFactory.Resolve<IPopupService>().ShowPopupAsync(popup);
            }

            // Saved credentials using AuthMethod 1 get the new FacebookId as their AuthId; any
            // other method is left untouched.
            if (!string.IsNullOrEmpty(userData.FacebookId))
            {
                ICredentialService credentialService = ComponentFactory.Resolve<ICredentialService>();
                AuthRequest credentials = await credentialService.GetCredentials();
                if (credentials.AuthMethod == 1)
                {
                    credentials.AuthId = userData.FacebookId;
                    await credentialService.SaveCredentials(credentials);
                }
            }

            return true;
        }

        public async Task<bool> ShowUpdateUserPopup(UserData userData)
        {
            IPopupService popupService = ComponentFactory.Resolve<IPopupService>();

            var popup = new UserDataPopupViewModel { Login = userData.Name, Email = userData.Email };
            // Any result other than Done, such as a dismissed popup, ends the flow without
            // contacting the server.
            if (await popupService.ShowPopupAsync(popup) != PopupResult.Done)
            {
                return false;
            }

            // The name and email are always sent. An empty password field sends null, while a
            // typed password is hashed with MD5 via the crypter service before sending.
            var newUser = new UserData { Name = popup.Login, Email = popup.Email, Password = string.IsNullOrEmpty(popup.Password) ? null : _crypterService.CreateMD5(popup.Password) };
            if (!await UpdateUser(newUser))
            {
                return false;
            }

            // Stored credentials change only when the name changed or a password was typed, and
            // only for AuthMethod 0. Each field is replaced only when its own value changed.
            if (userData.Name != newUser.Name || !string.IsNullOrEmpty(popup.Password))
            {
                ICredentialService credentialService = ComponentFactory.Resolve<ICredentialService>();
                AuthRequest credentials = await credentialService.GetCredentials();
                if (credentials.AuthMethod == 0)
                {
                    credentials.Login = userData.Name != newUser.Name ? newUser.Name : credentials.Login;
                    credentials.Password = !string.IsNullOrEmpty(popup.Password) ? newUser.Password : credentials.Password;
                    await credentialService.SaveCredentials(credentials);
                }
            }

            // The old email is captured before userData is overwritten, so the return value is
            // true only when the email actually changed.
            string oldEmail = userData.Email;

            userData.Name = newUser.Name;
            userData.Email = newUser.Email;

            // Keeps the cached Helpshift info in step with the new name, so the next read needs no
            // server call.
            if (_helpshiftUserData != null && _helpshiftUserData.Status == ResponseStatus.OK)
            {
                _helpshiftUserData.ManagerName = newUser.Name;
            }

            return newUser.Email != oldEmail;
        }
    }
}
