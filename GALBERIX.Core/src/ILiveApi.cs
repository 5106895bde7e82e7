/*
 * Declares a Refit client fetching match details by an IdRequest.
 */
using System.Threading.Tasks;
using Refit;

namespace GALBERIX.Core
{
	public interface ILiveApi
	{
		[Post("/GetMatchDetails")]
		Task<MatchDetailsResponse> GetMatchDetails([Body] IdRequest request, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);
	}
}
