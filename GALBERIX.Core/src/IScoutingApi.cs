/*
 * Describes scouting endpoints through Refit: each POSTs its body to the named route with the
 * version and capabilities headers. Listing, instructing and recruiting all return
 * ScoutingResponse, while Speedup returns a plain ResponseObject.
 */
using System.Threading.Tasks;
using Refit;

namespace GALBERIX.Core
{
	public interface IScoutingApi
	{
		/// <summary>
		/// This route takes the concrete RequestObject class, fully qualified, rather than the
		/// IRequestObject interface.
		/// </summary>
		[Post("/GetPlayers")]
		Task<ScoutingResponse> GetPlayers([Body]GALBERIX.Core.RequestObject request, [Header("x-elnevel-version")] string version, [Header("x-elnevel-capabilities")] string capabilities);

		[Post("/Instruct")]
		Task<ScoutingResponse> Instruct([Body]ScoutingRequest request, [Header("x-elnevel-version")] string version, [Header("x-elnevel-capabilities")] string capabilities);

		[Post("/Recruit")]
		Task<ScoutingResponse> Recruit([Body]IdRequest request, [Header("x-elnevel-version")] string version, [Header("x-elnevel-capabilities")] string capabilities);

		[Post("/Speedup")]
		Task<ResponseObject> Speedup([Body]OrderRequest request, [Header("x-elnevel-version")] string version, [Header("x-elnevel-capabilities")] string capabilities);
	}
}
