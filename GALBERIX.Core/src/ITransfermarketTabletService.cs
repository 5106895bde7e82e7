/*
 * Synchronous twin of ITransfermarketPhoneService with the same six members, returning values
 * directly instead of tasks and taking no callback when updating from the server.
 */
using System.Collections.Generic;

using GALBERIX.Core.Json.Member;

namespace GALBERIX.Core
{
	public interface ITransfermarketTabletService
    {
		List<JsonExtendedPlayer> GetBidPlayers();
		void UpdateBidPlayersFromServer();

		bool IsBidPlayer(System.Guid playerID);

		void SaveBidPlayers(List<JsonExtendedPlayer> players, bool updateServer);

		void AddBidPlayer(JsonExtendedPlayer player);
		void RemoveBidPlayer(System.Guid playerID);      
	}
}
