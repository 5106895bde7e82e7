/*
 * Wraps the league endpoints of the newer backend. Each method wraps the league id in an
 * `IdRequest` and calls `CallApi`, fetching top scorers, the league table or the match list.
 */
using System;
using System.Threading.Tasks;

namespace GALBERIX.Core
{
    public class LeagueService : NewBackendService<ILeagueApi>, ILeagueService
    {
        protected override string ServiceName => "League";

        public async Task<GoalGettersResponse> GetGoalGetters(Guid leagueId)
        {
            return await CallApi<IdRequest, GoalGettersResponse>(_api.GetGoalGetters,
                new IdRequest {Id = leagueId});
        }

        public async Task<LeagueTableResponse> GetLeagueTable(Guid leagueId)
        {
            return await CallApi<IdRequest, LeagueTableResponse>(_api.GetLeagueTable,
                new IdRequest {Id = leagueId});
        }

        public async Task<MatchesResponse> GetMatches(Guid leagueId)
        {
            return await CallApi<IdRequest, MatchesResponse>(_api.GetMatches,
                new IdRequest { Id = leagueId });
        }
    }
}
