/*
 * Declares a Refit client for countries, season info and the server version.
 */
using System.Threading.Tasks;
using Refit;

namespace GALBERIX.Core
{
	public interface ICommonApi
	{
		[Post("/GetCountries")]
		Task<CountriesResponse> GetCountries([Body] RequestObject request, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		[Post("/GetSeasonInfo")]
		Task<TextResponse> GetSeasonInfo([Body] RequestObject request, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		/// <summary>
		/// This is a GET with no body and no headers, and Refit hands back the response as a plain
		/// string.
		/// </summary>
		[Get("/GetVersion")]
		Task<string> GetVersion();
	}
}
