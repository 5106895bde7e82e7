/*
 * Declares scouting calls that take plain values, position, cost or scouting id, instead of
 * request objects.
 */
using System;
using System.Threading.Tasks;

namespace GALBERIX.Core
{
	public interface IScoutingService
	{
		Task<ScoutingResponse> GetPlayers();

		Task<ScoutingResponse> Instruct(int position, int cost);

		Task<ScoutingResponse> Recruit(Guid scoutingId);

		Task<ResponseObject> Speedup(int cost);
	}
}
