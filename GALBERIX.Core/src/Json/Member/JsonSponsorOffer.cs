/*
 * Carries a sponsor's offer to a team for a season: BasicAmount and the PriceMoney, TopScorer,
 * Championship, LeagueCup, SuperCup and ChampionsCup amounts, each a long paired with a nullable
 * Old* value, plus a Count and an Accepted flag. Defaults are not emitted, so an amount of 0 or
 * Accepted = false is absent from the output.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json.Member
{
    [DataContract]
    public class JsonSponsorOffer : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid ID { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public Guid SeasonID { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public Guid SponsorID { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public Guid TeamID { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public String Date { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public long BasicAmount { set; get; }

        /// <summary>
        /// The Old* values are nullable, so null and 0 differ in the output: OldBasicAmount = null
        /// is omitted, while OldBasicAmount = 0 is still written, unlike BasicAmount = 0, which is
        /// dropped.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public long? OldBasicAmount { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public long PriceMoney { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public long? OldPriceMoney { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public long TopScorer { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public long? OldTopScorer { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public long Championship { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public long? OldChampionship { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public long LeagueCup { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public long? OldLeagueCup { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public long SuperCup { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public long? OldSuperCup { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public long ChampionsCup { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public long? OldChampionsCup { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public int Count { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public bool Accepted { set; get; }
    }
}
