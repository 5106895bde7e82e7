/*
 * Wraps the friends and friendly-challenge endpoints of the newer backend, where each public
 * method packs its arguments into a request object and passes it with the matching `_api` method
 * to the inherited `CallApi`. Listing, challenge and flag calls take no input, so they send an
 * empty `RequestObject`. Actions on a single friend or challenge send an `IdRequest`.
 */
using System;
using System.Threading.Tasks;

namespace GALBERIX.Core
{
    public class FriendsService : NewBackendService<IFriendsApi>, IFriendsService
    {
        protected override string ServiceName => "Friends";

        /// <summary>
        /// The search text and language travel together in one `SearchRequest`, so both reach the
        /// friends endpoint in a single call.
        /// </summary>
        public async Task<FriendsResponse> GetFriends(string text, string language)
        {
            return await CallApi<SearchRequest, FriendsResponse>(_api.GetFriends, new SearchRequest { Text = text, Language = language });
        }

        public async Task<ChallengesResponse> GetChallenges()
        {
            return await CallApi<RequestObject, ChallengesResponse>(_api.GetChallenges, new RequestObject());
        }

        public async Task<FlagCollectionResponse> GetFlagCollection()
        {
            return await CallApi<RequestObject, FlagCollectionResponse>(_api.GetFlagCollection, new RequestObject());
        }

        public async Task<ResponseObject> Like(Guid id)
        {
            return await CallApi<IdRequest, ResponseObject>(_api.Like, new IdRequest(id));
        }

        public async Task<ResponseObject> Unlike(Guid id)
        {
            return await CallApi<IdRequest, ResponseObject>(_api.Unlike, new IdRequest(id));
        }

        public async Task<FriendsResponse> Accept(Guid id)
        {
            return await CallApi<IdRequest, FriendsResponse>(_api.Accept, new IdRequest(id));
        }

        public async Task<FriendsResponse> Decline(Guid id)
        {
            return await CallApi<IdRequest, FriendsResponse>(_api.Decline, new IdRequest(id));
        }

        public async Task<ChallengesResponse> SendChallenge(Guid id)
        {
            return await CallApi<IdRequest, ChallengesResponse>(_api.SendChallenge, new IdRequest(id));
        }

        /// <summary>
        /// The challenge is accepted or declined through the `Accept` flag of one request, not
        /// through separate endpoints.
        /// </summary>
        public async Task<ChallengesResponse> ReplyChallenge(Guid challengeId, bool accept)
        {
            // The `DecideFriendly` event is tracked only on acceptance and before the request is
            // sent, so it is recorded whatever the call returns.
            if (accept)
            {
                AppAnalytics.Instance.TrackEvent(AnalyticsEvent.DecideFriendly);
            }
            return await CallApi<ChallengeReplyRequest, ChallengesResponse>(_api.ReplyChallenge,
                new ChallengeReplyRequest { Id = challengeId, Accept = accept });
        }
    }
}
