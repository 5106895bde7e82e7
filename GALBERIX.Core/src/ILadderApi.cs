/*
 * Declares a Refit client for ladder data, challenge preview, stamina restore and match runs.
 */
using System.Threading.Tasks;
using Refit;

namespace GALBERIX.Core
{
	public interface ILadderApi
	{
		[Post("/GetLadder")]
		Task<LadderResponse> GetLadder([Body] IdRequest request, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		/// <summary>
		/// GetLadderChallenge and RunMatch share LadderChallengeRequest, so a preview and the match
		/// it leads to are built from the same request type.
		/// </summary>
		[Post("/GetLadderChallenge")]
		Task<LadderChallengeResponse> GetLadderChallenge([Body] LadderChallengeRequest request, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		/// <summary>
		/// RestoreStamina needs no id beyond the base RequestObject and returns text.
		/// </summary>
		[Post("/RestoreStamina")]
		Task<TextResponse> RestoreStamina([Body] RequestObject request, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		[Post("/RunMatch")]
		Task<LadderMatchResponse> RunMatch([Body] LadderChallengeRequest request, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);
	}
}
