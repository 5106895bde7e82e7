/*
 * Contracts for the transfer market. A list response carries players, favorites, sellings and the
 * caller's team id. A detail request takes an auction id, and its response carries the bid cost,
 * an extended player, the auction data and the team id. A search request holds criteria for
 * strength, age, talent and skill plus a skill index and a budget. The remaining types are a
 * single-player response and an IdRequest extended with hours and an offer amount.
 */
using GALBERIX.Core.Json.Member;
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [DataContract]
    public class TransfermarketData : ResponseObject
    {
        [DataMember(EmitDefaultValue = false)]
        public TransfermarketPlayerData[] Players { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public TransfermarketPlayerData[] Favorites { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public TransfermarketPlayerData[] Sellings { get; set; }
        /// <summary>
        /// With EmitDefaultValue false, a Guid.Empty team id is left out of the serialized output.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Guid MyTeamId { get; set; }
    }

    [DataContract]
    public class TransfermarketDetailsResponse : ResponseObject
    {
        /// <summary>
        /// Zero is omitted when serialized, like every member here.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int BidCost { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public JsonExtendedPlayer Player { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public AuctionPlayerData AuctionPlayer { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public Guid MyTeamId { get; set; }
    }

    [DataContract]
    public class TransfermarketDetailsInfo : RequestObject
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid AuctionId { get; set; }
    }

    [DataContract]
    public class TransfermarketInfo : RequestObject
    {
        /// <summary>
        /// Each criterion is a SearchCriteria value. A null one is not sent.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public SearchCriteria Strength { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public SearchCriteria Age { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public SearchCriteria Talent { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public SearchCriteria Skill { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int SkillIndex { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public decimal Budget { get; set; }
    }

    [DataContract]
    [Serializable]
    public class TransfermarketPlayerResponse : ResponseObject
    {
        [DataMember(EmitDefaultValue = false)]
        public TransfermarketPlayerData Player { get; set; }
    }

    /// <summary>
    /// Inherits its target id from IdRequest and adds the hours and offer values.
    /// </summary>
    [DataContract]
    [Serializable]
    public class TransfermarketRequest : IdRequest
    {
        [DataMember(EmitDefaultValue = false)]
        public int Hours { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public decimal Offer { get; set; }
    }
}
