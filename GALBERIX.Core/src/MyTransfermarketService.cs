/*
 * Wraps the transfer market endpoints of the newer backend: bidding, searching, auction details
 * and the favorites list.
 */
using System;
using System.Threading.Tasks;

namespace GALBERIX.Core
{
    public class MyTransfermarketService : NewBackendService<ITransfermarketApi>, IMyTransfermarketService
    {
        protected override string ServiceName => "Transfermarket";
        /// <summary>
        /// The listing id goes in a `TransfermarketBid`. This call alone passes `false` as a third
        /// argument to `CallApi`.
        /// </summary>
        public async Task<ResponseObject> PlaceBid(Guid transfermarketId)
        {
            return await CallApi<TransfermarketBid, ResponseObject>(_api.PlaceBid, 
                new TransfermarketBid() { TransfermarketId = transfermarketId}, false);
        }

        /// <summary>
        /// The caller's search object is passed on unchanged, so its filters go to the endpoint
        /// exactly as given.
        /// </summary>
        public async Task<TransfermarketData> Search(TransfermarketInfo request)
        {
            return await CallApi<TransfermarketInfo, TransfermarketData>(_api.Search, request);
        }

        public async Task<TransfermarketDetailsResponse> GetDetails(Guid auctionId)
        {
            return await CallApi<TransfermarketDetailsInfo, TransfermarketDetailsResponse>(_api.GetDetails, 
                new TransfermarketDetailsInfo() { AuctionId = auctionId });
        }

        public async Task<TransfermarketData> GetFavorites()
        {
            return await CallApi<RequestObject, TransfermarketData>(_api.GetFavorites, new RequestObject());
        }

        /// <summary>
        /// The add and remove favorite calls reuse `TransfermarketBid` as a carrier for the listing
        /// id. No bid is placed.
        /// </summary>
        public async Task<ResponseObject> AddFavorite(Guid transfermarketId)
        {
            return await CallApi<TransfermarketBid, ResponseObject>(_api.AddFavorite,
                new TransfermarketBid() { TransfermarketId = transfermarketId });
        }

        public async Task<ResponseObject> RemoveFavorite(Guid transfermarketId)
        {
            return await CallApi<TransfermarketBid, ResponseObject>(_api.RemoveFavorite,
                new TransfermarketBid() { TransfermarketId = transfermarketId });
        }
    }
}
