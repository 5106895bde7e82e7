/*
 * Wraps the ladder endpoints of the newer backend: reading a ladder, previewing a challenge
 * against an opponent team, restoring stamina and running a ladder match. Each call goes through
 * the inherited `CallApi`.
 */
using System;
using System.Threading.Tasks;

namespace GALBERIX.Core
{
    public class LadderService : NewBackendService<ILadderApi>, ILadderService
    {
        protected override string ServiceName => "Ladder";

        /// <summary>
        /// With no argument the id is `Guid.Empty`. This call passes `false` as a third argument to
        /// `CallApi`, unlike the other calls in this class.
        /// </summary>
        public async Task<LadderResponse> GetLadder(Guid ladderId = default)
        {
            return await CallApi<IdRequest, LadderResponse>(_api.GetLadder,
                new IdRequest { Id = ladderId }, false);
        }

        /// <summary>
        /// The ladder id and the opponent team id share a `LadderChallengeRequest`. `RunMatch`
        /// fills the same request type in the same way.
        /// </summary>
        public async Task<LadderChallengeResponse> GetLadderChallenge(Guid ladderId, Guid opponentTeamId)
        {
            return await CallApi<LadderChallengeRequest, LadderChallengeResponse>(_api.GetLadderChallenge,
                new LadderChallengeRequest { Id = ladderId, TeamId = opponentTeamId });
        }

        public async Task<TextResponse> RestoreStamina()
        {
            return await CallApi<RequestObject, TextResponse>(_api.RestoreStamina, new RequestObject());
        }

        public async Task<LadderMatchResponse> RunMatch(Guid ladderId, Guid opponentTeamId)
        {
            return await CallApi<LadderChallengeRequest, LadderMatchResponse>(_api.RunMatch,
                new LadderChallengeRequest() { Id = ladderId, TeamId = opponentTeamId });
        }
    }
}
