/*
 * Describes a realtime auction bid: the auction ID, its end date as text, the bidding team's ID,
 * name and logo, the bid, and the increment. Unlike the other types here, it is a plain class with
 * no serialization attributes and no base type.
 */
using GALBERIX.Core.Json.Member;
using System;

namespace GALBERIX.Core.Json
{
    public class JsonRealtimeBid
    {
        public Guid AuctionID { get; set; }
        public string EndDate { get; set; }
        public Guid BidTeamId { get; set; }
        public string BidTeamName { get; set; }
        public string BidTeamLogo { get; set; }
        public decimal Bid { get; set; }
        public decimal BidIncrement { get; set; }
    }
}
