/*
 * Declares the app-side friend calls, taking plain ids and values instead of request objects.
 */
using System;
using System.Threading.Tasks;
namespace GALBERIX.Core
{
	public interface IFriendsService
	{
		Task<FriendsResponse> GetFriends(string text, string language);

		Task<ChallengesResponse> GetChallenges();

		Task<FlagCollectionResponse> GetFlagCollection();

		Task<ChallengesResponse> SendChallenge(Guid teamId);

		/// <summary>
		/// The accept flag selects between accepting and refusing the challenge.
		/// </summary>
		Task<ChallengesResponse> ReplyChallenge(Guid challengeId, bool accept);

		Task<ResponseObject> Like(Guid id);

		Task<ResponseObject> Unlike(Guid id);

		Task<FriendsResponse> Accept(Guid id);

		Task<FriendsResponse> Decline(Guid id);
	}
}
