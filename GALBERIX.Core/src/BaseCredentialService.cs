/*
 * Stores and reads the user's sign-in details in the platform secure store under fixed keys, with
 * an auth-method entry deciding which other keys matter. SaveCredentials writes the method first,
 * then the login and password or the Facebook id. GetCredentials reads the method back, loads the
 * matching values and downgrades the method to None when they are missing. IsLoggedIn builds on
 * GetCredentials, and Logout wipes storage before raising LoggedOut.
 */
namespace GALBERIX.Core
{
    using GALBERIX.Core.Json;
    using System;
    using System.Threading.Tasks;
    using Xamarin.Essentials;

    public class BaseCredentialService : ICredentialService
    {

        /// <summary>
        /// Key names are shared by the save and read paths; renaming one leaves values already
        /// stored under the old name unreadable.
        /// </summary>
        private const string LoginKey      = "gt_login";
        private const string PasswordKey   = "gt_password";
        private const string AuthMethodKey = "gt_authmethod";
        private const string FacebookIdKey = "facebook_id";

        /// <summary>
        /// Raised by Logout only after storage and preferences are cleared, so handlers already see
        /// a logged-out state.
        /// </summary>
        public event EventHandler LoggedOut;

        /// <summary>
        /// A stored method whose values are missing comes back as None; for example, a stored
        /// Facebook method with no saved id yields None with an empty AuthId. A stored number
        /// outside the handled cases passes through unchanged with no fields filled.
        /// </summary>
        public async Task<AuthRequest> GetCredentials()
        {
            var result     = new AuthRequest();
            var authMethod = await this.GetAuthMethod();
            switch (authMethod)
            {
                case AuthMethod.LoginAndPassword:
                {
                    var creds = await this.GetLoginAndPassword();
                    result.Login    = creds.Item1;
                    result.Password = creds.Item2;

                    if (String.IsNullOrEmpty(result.Login) || String.IsNullOrEmpty(result.Password))
                    {
                        authMethod = AuthMethod.None;
                    }
                }

                break;

                case AuthMethod.Facebook:
                {
                    result.AuthId = await this.GetFacebookId();

                    if (String.IsNullOrEmpty(result.AuthId))
                    {
                        authMethod = AuthMethod.None;
                    }
                }

                break;

                case AuthMethod.Apple:
                {
                    result.AuthId = await this.GetAppleId();

                    if (String.IsNullOrEmpty(result.AuthId))
                    {
                        authMethod = AuthMethod.None;
                    }
                }

                break;
            }

            result.AuthMethod = (int)authMethod;
            return result;
        }

        /// <summary>
        /// Missing or unparsable text (TryParse rejects "abc") yields None, and storage exceptions
        /// are reported to analytics and also yield None rather than propagating.
        /// </summary>
        protected virtual async Task<AuthMethod> GetAuthMethod()
        {
            var result = AuthMethod.None;

            try
            {
                var method = await SecureStorage.GetAsync(BaseCredentialService.AuthMethodKey);
                if (!String.IsNullOrEmpty(method) && Int32.TryParse(method, out int auth)) { result = (AuthMethod)auth; }
            }
            catch (Exception e)
            {
                AppAnalytics.Instance.TrackError(e);
            }

            return result;
        }

        /// <summary>
        /// If the password read throws after the login read succeeded, the login is kept but the
        /// password stays empty, which GetCredentials then treats as no credentials.
        /// </summary>
        protected virtual async Task<Tuple<string, string>> GetLoginAndPassword()
        {
            var login    = String.Empty;
            var password = String.Empty;

            try
            {
                login    = await SecureStorage.GetAsync(BaseCredentialService.LoginKey);
                password = await SecureStorage.GetAsync(BaseCredentialService.PasswordKey);
            }
            catch (Exception e)
            {
                AppAnalytics.Instance.TrackError(e);
            }

            return new Tuple<string, string>(login, password);
        }

        protected virtual async Task<string> GetFacebookId()
        {
            var facebookID = String.Empty;

            try
            {
                facebookID = await SecureStorage.GetAsync(BaseCredentialService.FacebookIdKey);
            }
            catch (Exception e)
            {
                AppAnalytics.Instance.TrackError(e);
            }

            return facebookID;
        }

        /// <summary>
        /// This base returns an empty id, so a stored Apple method resolves to None unless a
        /// derived class overrides this.
        /// </summary>
        protected virtual Task<string> GetAppleId()
        {
            return Task.FromResult(String.Empty);
        }

        /// <summary>
        /// The method number is stored as decimal text so GetAuthMethod can parse it back. For
        /// Apple only this method entry is written, and every other key is left as it was. Any
        /// storage exception is reported and turned into false.
        /// </summary>
        public async Task<bool> SaveCredentials(AuthRequest auth)
        {
            try
            {
                await SecureStorage.SetAsync(BaseCredentialService.AuthMethodKey, auth.AuthMethod.ToString());

                switch ((AuthMethod)auth.AuthMethod)
                {
                    case AuthMethod.LoginAndPassword:
                        {
                            await this.UpdateLoginPassword(auth.Login, auth.Password);
                        }

                        break;

                    case AuthMethod.Facebook:
                        {
                            await this.UpdateFacebookId(auth.AuthId);
                        }

                        break;
                }

                return true;
            }
            catch (Exception e)
            {
                AppAnalytics.Instance.TrackError(e);
                return false;
            }
        }

        /// <summary>
        /// An Apple id takes precedence over a Facebook id, and with neither the user is saved as
        /// login and password, using ManagerName as the login.
        /// </summary>
        public Task<bool> SaveCredentials(JsonUser user)
        {
            var method = AuthMethod.LoginAndPassword;
            var authId = String.Empty;
            if (!String.IsNullOrEmpty(user.AppleId))
            {
                method = AuthMethod.Apple;
                authId = user.AppleId;
            } 
            else if (!String.IsNullOrEmpty(user.FacebookId))
            {
                method = AuthMethod.Facebook;
                authId = user.FacebookId;
            }
            
            return this.SaveCredentials(new AuthRequest
            {
                Login      = user.ManagerName,
                Password   = user.Password,
                AuthId     = authId,
                AuthMethod = (int)method
            });
        }

        /// <summary>
        /// Clears every secure-storage entry and all app preferences, not only the keys above, and
        /// cancels notifications before announcing the logout.
        /// </summary>
        public void Logout()
        {
            SecureStorage.RemoveAll();
            Preferences.Clear();
            ComponentFactory.Resolve<INotificationManager>().CancelNotification();

            this.LoggedOut?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Empty values are skipped, so passing an empty password keeps the previously stored one
        /// instead of erasing it.
        /// </summary>
        public async Task UpdateLoginPassword(string login, string password)
        {
            if (!String.IsNullOrEmpty(login)) { await SecureStorage.SetAsync(BaseCredentialService.LoginKey, login); }
            if (!String.IsNullOrEmpty(password)) { await SecureStorage.SetAsync(BaseCredentialService.PasswordKey, password); }
        }

        public async Task UpdateFacebookId(string userId)
        {
            await SecureStorage.SetAsync(BaseCredentialService.FacebookIdKey, userId);
        }

        /// <summary>
        /// Repeats the emptiness checks on the result of GetCredentials; None and any method other
        /// than the three listed give false.
        /// </summary>
        public async Task<bool> IsLoggedIn()
        {
            var cred       = await this.GetCredentials();
            var isLoggedIn = false;
            switch ((AuthMethod)cred.AuthMethod)
            {
                case AuthMethod.LoginAndPassword:
                    {
                        isLoggedIn = (!String.IsNullOrEmpty(cred.Login)) && (!String.IsNullOrEmpty(cred.Password));
                    }
                    break;

                case AuthMethod.Facebook:
                case AuthMethod.Apple:
                    {
                        isLoggedIn = !String.IsNullOrEmpty(cred.AuthId);
                    }
                    break;
            }

            return isLoggedIn;
        }
    }
}
