/*
 * Declares lineup calls keyed by match id and friendly flag.
 */
using System;
using System.Threading.Tasks;
namespace GALBERIX.Core
{
	public interface ILineupService
	{
		Task<LineupsResponse> GetLineups();

		Task<MatchLineupResponse> GetMatchLineup(Guid matchId, bool isFriendly);

		/// <summary>
		/// isDefault is passed along with the match id and friendly flag.
		/// </summary>
		Task<ResponseObject> SaveLineup(MatchFormationData formationData, Guid matchId, bool isFriendly, bool isDefault);
	}
}
