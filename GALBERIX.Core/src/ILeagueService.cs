/*
 * Declares league lookups, each keyed by a league id.
 */
using System;
using System.Threading.Tasks;
namespace GALBERIX.Core
{
	public interface ILeagueService
	{
		Task<GoalGettersResponse> GetGoalGetters(Guid leagueId);

		Task<LeagueTableResponse> GetLeagueTable(Guid leagueId);

		Task<MatchesResponse> GetMatches(Guid leagueId);
	}
}
