/*
 * Declares a Refit client for league scorers, table and matches, each POSTing an IdRequest with
 * version and capabilities headers.
 */
using System.Threading.Tasks;
using Refit;

namespace GALBERIX.Core
{
	public interface ILeagueApi
	{
		[Post("/GetGoalGetters")]
		Task<GoalGettersResponse> GetGoalGetters([Body] IdRequest request, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		[Post("/GetLeagueTable")]
		Task<LeagueTableResponse> GetLeagueTable([Body] IdRequest request, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);
			
		[Post("/GetMatches")]
		Task<MatchesResponse> GetMatches([Body] IdRequest request, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);
	}
}
