/*
 * Declares asynchronous team calls: reading money resources, pricing and extending a player
 * contract, and checking lineup status and an integer ladder lineup status.
 */
using System;
using System.Threading.Tasks;

namespace GALBERIX.Core
{
	[Obsolete("Need to move this stuff to the new backend")]
	public interface IMyTeamService
    {
        Task<GALBERIX.Core.Json.JsonMoney> GetResources();
        Task<PlayerContractData> GetPlayerContractCost(PlayerContractInfo info);
        Task<PlayerContractData> ExtendPlayerContract(PlayerContractInfo info);
        Task<LineupStatusData> GetLineupStatus(LineupStatusInfo info);
        Task<int> GetLadderLineupStatus();
    }
}
