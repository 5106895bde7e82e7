/*
 * Fetches live match details from the newer backend; with no argument the match id sent is
 * `Guid.Empty`.
 */
using System;
using System.Threading.Tasks;

namespace GALBERIX.Core
{
    public class LiveService : NewBackendService<ILiveApi>, ILiveService
    {
        protected override string ServiceName => "Live";

        public async Task<MatchDetailsResponse> GetMatchDetails(Guid matchId = default)
        {
            return await CallApi<IdRequest, MatchDetailsResponse>(_api.GetMatchDetails, new IdRequest { Id = matchId });
        }
    }
}
