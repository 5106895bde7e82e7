/*
 * Declares a Refit client for friends, challenges, likes, friend requests and flags. Each call is
 * a POST sending its body plus the version and capabilities headers.
 */
using System.Threading.Tasks;
using Refit;

namespace GALBERIX.Core
{
	public interface IFriendsApi
	{
		/// <summary>
		/// Takes a SearchRequest, so the friend list can be filtered by text.
		/// </summary>
		[Post("/GetFriends")]
		Task<FriendsResponse> GetFriends([Body] SearchRequest request, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		[Post("/GetChallenges")]
		Task<ChallengesResponse> GetChallenges([Body] RequestObject request, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		/// <summary>
		/// Reply and send both return ChallengesResponse, just as GetChallenges does.
		/// </summary>
		[Post("/ReplyChallenge")]
		Task<ChallengesResponse> ReplyChallenge([Body] ChallengeReplyRequest request, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		[Post("/SendChallenge")]
		Task<ChallengesResponse> SendChallenge([Body] IdRequest request, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		/// <summary>
		/// Like and Unlike take an IdRequest and return only a ResponseObject.
		/// </summary>
		[Post("/Like")]
		Task<ResponseObject> Like([Body] IdRequest request, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		[Post("/Unlike")]
		Task<ResponseObject> Unlike([Body] IdRequest request, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		/// <summary>
		/// Accept and Decline return FriendsResponse rather than a bare ResponseObject.
		/// </summary>
		[Post("/Accept")]
		Task<FriendsResponse> Accept([Body] IdRequest request, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		[Post("/Decline")]
		Task<FriendsResponse> Decline([Body] IdRequest request, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);

		[Post("/GetFlagCollection")]
		Task<FlagCollectionResponse> GetFlagCollection([Body] RequestObject request, [Header("x-goaltactics-version")] string version, [Header("x-goaltactics-capabilities")] string capabilities);
	}
}
