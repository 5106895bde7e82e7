/*
 * Wraps the scouting backend: it lists scouted players, sends a scout to a position at a price,
 * recruits a found player by ID and pays to speed things up. Each call goes through the base class
 * CallApi with a request object.
 */
using System;
using System.Threading.Tasks;

namespace GALBERIX.Core
{
    public class ScoutingService : NewBackendService<IScoutingApi>, IScoutingService
    {
        protected override string ServiceName => "Scouting";

        public async Task<ScoutingResponse> GetPlayers()
        {
            // The type arguments are written out because a null request gives the compiler nothing
            // to infer RequestObject from.
            return await CallApi<RequestObject, ScoutingResponse>(_api.GetPlayers, null, true);
        }

        public async Task<ScoutingResponse> Instruct(int position, int cost)
        {
            return await CallApi(
                _api.Instruct,
                new ScoutingRequest { Price = cost, Position = position },
                true);
        }

        public async Task<ScoutingResponse> Recruit(Guid scoutingId)
        {
            return await CallApi(
                _api.Recruit,
                new IdRequest(scoutingId),
                true);
        }

        public async Task<ResponseObject> Speedup(int cost)
        {
            return await CallApi(
                _api.Speedup,
                new OrderRequest { Price = cost },
                true);
        }
    }
}
