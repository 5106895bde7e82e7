/*
 * Describes a cup: its identity, page, LeagueHirachyID link, name, image, team and qualifier
 * limits, and round and matchday numbers.
 */
using GALBERIX.Core.Json;
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json.Member
{
    [DataContract]
    public class JsonCup : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid ID { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int Page { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public Guid LeagueHirachyID { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Name { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Image { get; set; }
        /// <summary>
        /// MaxTeams, MaxRandomQualifiers, CurrentRound and MaxRounds are plain ints. The contract
        /// does not check that CurrentRound stays within MaxRounds.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int MaxTeams { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int MaxRandomQualifiers { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int CurrentRound { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int MaxRounds { get; set; }
        /// <summary>
        /// MatchDayStart and MatchDayInterval are stored as two separate numbers, and no matchday
        /// list is derived from them here.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int MatchDayStart { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int MatchDayInterval { get; set; }
    }
}
