/*
 * Calls the older `TeamService.svc` service for resources, player contract cost and extension, and
 * lineup status. `GetLadderLineupStatus` builds a lineup-status query for the ladder match alone
 * and reduces its answer to one warning value.
 */
using GALBERIX.Core.Json;
using System;
using System.Threading.Tasks;

namespace GALBERIX.Core
{
    public class MyTeamService : BackendService<ITeamApi>, IMyTeamService
    {
        protected override string ServiceUrl => URLHelper.BaseServiceUrl;

        protected override string ServiceName => "TeamService.svc";

        /// <summary>
        /// No request object is passed here; `CallApi` gets only the API method.
        /// </summary>
        public async Task<JsonMoney> GetResources()
        {
            return await CallApi<ServiceObject, JsonMoney>(_api.GetResources);
        }

        public async Task<PlayerContractData> GetPlayerContractCost(PlayerContractInfo info)
        {
            return await CallApi<PlayerContractInfo, PlayerContractData>(_api.GetPlayerContractCost, info);
        }

        public async Task<PlayerContractData> ExtendPlayerContract(PlayerContractInfo info)
        {
            return await CallApi<PlayerContractInfo, PlayerContractData>(_api.ExtendPlayerContract, info);
        }

        public async Task<LineupStatusData> GetLineupStatus(LineupStatusInfo info)
        {
            return await CallApi<LineupStatusInfo, LineupStatusData>(_api.GetLineupStatus, info);
        }

        /// <summary>
        /// Asks for a single match flagged `IsLadder` and returns that match's `Warning`. If the
        /// response has no matches, it returns 2.
        /// </summary>
        public async Task<int> GetLadderLineupStatus()
        {
            var info = new LineupStatusInfo
            {
                Matches = new MatchInfo[] { new MatchInfo { IsLadder = true } }
            };
            var response = await GetLineupStatus(info);
            if (response.Matches != null && response.Matches.Length > 0)
            {
                return response.Matches[0].Warning;
            }

            return 2;
        }
    }
}
