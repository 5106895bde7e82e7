/*
 * Extends the serialized player record with auction, offer and bid fields, and adds local checks
 * that decide whether the player may be fielded. IsReadyToPlay builds on IsContractValid,
 * IsInjured and HasRedCard. IsContractValid parses ContractEnd through an ICoreHelperService
 * resolved from ComponentFactory. The match mode decides which of these checks can block the
 * player.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using GALBERIX.Core.Json.Member;

namespace GALBERIX.Core.Json.Member
{
    [DataContract]
    public class JsonExtendedPlayer : JsonPlayer
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid AuctionID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public decimal Bid { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public decimal BidIncrement { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public decimal Offer { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Guid OfferTeamID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public String EndDate { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Guid BidTeamID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public String BidTeamName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public String OfferTeamName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public String OfferTeamTrikot { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public String OfferTeamLogo { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool HasUpgrade { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public String BidTeamLogo { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<Guid> BonusSkills { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool IsFavorite { get; set; }

        /// <summary>
        /// Returns CustomName when it has text, otherwise Name; an empty CustomName falls through
        /// just like null.
        /// </summary>
        public string CurrentName
        {
            get
            {
                if (!string.IsNullOrEmpty(CustomName))
                    return CustomName;
                return Name;
            }
        }

        public bool IsInjured
        {
            get
            {
                // A missing value, or one not above zero, reads as not injured.
                return Injured != null && Injured.GetValueOrDefault() > 0;
            }
        }

        public bool IsContractValid
        {
            get
            {
                // Resolved on every read, so this property needs the component registration in
                // place and uses the service's own notion of the current date.
                var coreHelperService = ComponentFactory.Resolve<ICoreHelperService>();
                // Strictly later: a contract ending exactly at the service's current date already
                // counts as invalid.
                return coreHelperService.ParseDate(ContractEnd).Value > coreHelperService.GetDate();
            }
        }

        /// <summary>
        /// An invalid contract rejects the player in every mode before cards or injuries are
        /// checked. Example: with friendly true, ladder false, a red card and an injury, the card
        /// is skipped but the injury returns false. With ladder true, only the contract decides.
        /// </summary>
        public bool IsReadyToPlay(bool friendly, bool ladder)
        {
            if (!IsContractValid)
                return false;

            if (HasRedCard)
            {
                // red cards are ignored in LADDER
                if (!ladder && !friendly)
                    return false;
            }

            if (IsInjured)
            {
                // injuries are ignored in LADDER
                if (!ladder)
                    return false;
            }

            return true;
        }
    }
}
