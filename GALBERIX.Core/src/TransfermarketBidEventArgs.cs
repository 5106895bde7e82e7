/*
 * Event data holding one realtime bid message, set once in the constructor and read-only
 * afterwards.
 */
using System;

namespace GALBERIX.Core
{
    public class TransfermarketBidEventArgs : EventArgs
    {
        public Json.JsonRealtimeBid BidInfo { get; }

        public TransfermarketBidEventArgs(Json.JsonRealtimeBid bid)
        {
            BidInfo = bid;
        }
    }
}
