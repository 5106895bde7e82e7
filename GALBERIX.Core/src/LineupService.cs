/*
 * Wraps the lineup endpoints of the newer backend: all lineups, the lineup for one match, and
 * saving a formation.
 */
using System;
using System.Threading.Tasks;

namespace GALBERIX.Core
{
    public class LineupService : NewBackendService<ILineupApi>, ILineupService
    {
        protected override string ServiceName => "Lineup";

        public async Task<LineupsResponse> GetLineups()
        {
            return await CallApi<RequestObject, LineupsResponse>(_api.GetLineups, new RequestObject());
        }

        /// <summary>
        /// The `isFriendly` flag is sent with the match id.
        /// </summary>
        public async Task<MatchLineupResponse> GetMatchLineup(Guid matchId, bool isFriendly)
        {
            return await CallApi<LineupRequest, MatchLineupResponse>(_api.GetMatchLineup, new LineupRequest { Id = matchId, Friendly = isFriendly });
        }

        /// <summary>
        /// The formation, match id and flags map directly onto `FormationData`, `Id`, `Friendly`
        /// and `Default` in a single `SaveLineupRequest`.
        /// </summary>
        public async Task<ResponseObject> SaveLineup(MatchFormationData formationData, Guid matchId, bool isFriendly, bool isDefault)
        {
            return await CallApi<SaveLineupRequest, ResponseObject>(_api.SaveLineup, new SaveLineupRequest { FormationData = formationData, Id = matchId, Friendly = isFriendly, Default = isDefault });
        }
    }
}
