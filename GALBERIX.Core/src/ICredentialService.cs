/*
 * Declares credential storage: reading and saving login data, updating login and password,
 * checking login state and logging out with an event.
 */
using System;
using System.Threading.Tasks;

using GALBERIX.Core.Json;

namespace GALBERIX.Core
{
    public interface ICredentialService
    {
        event EventHandler LoggedOut;

        Task<AuthRequest> GetCredentials();

        Task<bool> SaveCredentials(AuthRequest auth);

        /// <summary>
        /// The two SaveCredentials overloads accept either an AuthRequest or a JsonUser, and both
        /// report success as a bool.
        /// </summary>
        Task<bool> SaveCredentials(JsonUser user);

        Task UpdateLoginPassword(string login, string password);

        Task<bool> IsLoggedIn();

        void Logout();
    }
}
