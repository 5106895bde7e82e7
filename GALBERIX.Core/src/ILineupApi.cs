/*
 * Declares a Refit client to list lineups, get a match lineup and save one.
 */
using System.Threading.Tasks;
using Refit;

namespace GALBERIX.Core
{
	public interface ILineupApi
	{
		[Post("/GetLineups")]
		Task<LineupsResponse> GetLineups([Body] RequestObject request, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		[Post("/GetMatchLineup")]
		Task<MatchLineupResponse> GetMatchLineup([Body] LineupRequest request, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		/// <summary>
		/// Saving returns only a ResponseObject, with no lineup echoed back.
		/// </summary>
		[Post("/SaveLineup")]
		Task<ResponseObject> SaveLineup([Body] SaveLineupRequest request, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);
	}
}
