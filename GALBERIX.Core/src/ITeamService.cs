/*
 * Team fetch with two overloads; the second adds a forceUpdate flag.
 */
namespace GALBERIX.Core
{
	public interface ITeamService
	{
		void GetTeam(bool runFinishedHandler);
		void GetTeam(bool runFinishedHandler, bool forceUpdate);
	}
}
