/*
 * Declares the login, login verification, registration and ping calls as a Refit client interface,
 * so Refit builds the HTTP requests. Each POST sends its request object as the body and puts the
 * version and capabilities strings into the two named headers.
 */
using System.Threading.Tasks;
using Refit;

namespace GALBERIX.Core
{
	public interface IAuthApi
	{
		[Post("/Login")]
		Task<AuthResponse> Login([Body] AuthRequest request, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		[Post("/VerifyLogin")]
		Task<AuthResponse> VerifyLogin([Body] TextRequest request, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		[Post("/Register")]
		Task<RegisterResponse> Register([Body] RegisterRequest request, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		/// <summary>
		/// Ping is the only call here that takes no body and no headers.
		/// </summary>
		[Get("/Ping")]
		Task<ResponseObject> Ping();
	}
}
