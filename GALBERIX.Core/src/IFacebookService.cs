/*
 * Declares Facebook login, logout, a result callback and the user id.
 */
using System;
using System.Threading.Tasks;

namespace GALBERIX.Core
{
    public interface IFacebookService
    {
        Task<FacebookAuthResult> LoginAsync();

        void Logout();

        void SetCallback(Action<FacebookAuthResult> callback);

        string UserId { get; }
    }
}
