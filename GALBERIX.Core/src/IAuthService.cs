/*
 * Declares the contract for a login service that holds a token, an admin flag and three login
 * variants, and can be reset.
 */
using System.Threading.Tasks;

namespace GALBERIX.Core
{
	public interface IAuthService
	{
		string Token { get; set; }
		bool IsAdmin { get; }

		void Reset();
		Task<AuthResponse> Login(string authId, AuthMethod method);
		Task<AuthResponse> Login(string login, string password);
		Task<AuthResponse> Login();
	}
}
