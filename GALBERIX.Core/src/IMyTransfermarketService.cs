/*
 * Declares asynchronous transfer-market calls keyed by Guid: bidding, searching, loading details
 * and maintaining favorites. Search and favorites share the TransfermarketData result.
 */
using System;
using System.Threading.Tasks;

namespace GALBERIX.Core
{
	public interface IMyTransfermarketService
    {
        Task<ResponseObject> PlaceBid(Guid id);
        Task<TransfermarketData> Search(TransfermarketInfo request);
        Task<TransfermarketDetailsResponse> GetDetails(Guid id);
        Task<TransfermarketData> GetFavorites();
        Task<ResponseObject> AddFavorite(Guid id);
        Task<ResponseObject> RemoveFavorite(Guid id);
    }
}
