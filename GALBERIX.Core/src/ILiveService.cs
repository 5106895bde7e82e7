/*
 * Declares match detail lookup, where an omitted id becomes Guid.Empty.
 */
using System;
using System.Threading.Tasks;
namespace GALBERIX.Core
{
	public interface ILiveService
	{
		Task<MatchDetailsResponse> GetMatchDetails(Guid matchId = new Guid());
	}
}
