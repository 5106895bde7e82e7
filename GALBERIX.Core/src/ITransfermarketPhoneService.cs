/*
 * Asynchronous store of bid players kept as JsonExtendedPlayer objects: players are added whole
 * and are checked and removed by their Guid. SaveBidPlayers takes an updateServer flag along with
 * the list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using GALBERIX.Core.Json.Member;

namespace GALBERIX.Core
{
	public interface ITransfermarketPhoneService
    {
		Task<List<JsonExtendedPlayer>> GetBidPlayers();
		Task UpdateBidPlayersFromServer(System.Action finished);

		Task<bool> IsBidPlayer(System.Guid playerID);

		Task SaveBidPlayers(List<JsonExtendedPlayer> players, bool updateServer);

		Task AddBidPlayer(JsonExtendedPlayer player);
		Task RemoveBidPlayer(System.Guid playerID);      
	}
}
