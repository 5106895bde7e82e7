/*
 * Auction listing of a squad player: it extends SquadPlayerData with the auction id, the current
 * bid and its increment, the offer and the offering team, the bidding team, the end date as a
 * string, and per-user flags. Every member has EmitDefaultValue off, so a zero Bid or Offer, an
 * empty Guid and a false flag are not written. A reader sees such a member as absent and gets the
 * type default back on deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class AuctionPlayerData : SquadPlayerData
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid AuctionId { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public decimal Bid { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public decimal BidIncrement { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public decimal Offer { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Guid OfferTeamId { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string AuctionEndDate { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Guid BidTeamId { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string BidTeamName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string OfferTeamName { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string OfferTeamTrikot { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string OfferTeamLogo { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string BidTeamLogo { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool IsFavorite { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool IsMyBid { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool IsMyPlayer { get; set; }
    }
}
