/*
 * Exposes a BidUpdated event carrying TransfermarketBidEventArgs, together with an awaitable
 * Connect step.
 */
using System;
using System.Threading.Tasks;

namespace GALBERIX.Core
{
    public interface ITransfermarketBidService
    {
        event EventHandler<TransfermarketBidEventArgs> BidUpdated;

        Task Connect();
    }
}
