/*
 * Records one player's goal count in a league and season, with the player and team names carried
 * alongside the ids.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json.Member
{
    [DataContract]
    public class JsonExtendedGoalGetter : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid ID { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public Guid LeagueID { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public Guid SeasonID { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public Guid PlayerID { get; set; }
        /// <summary>
        /// A Goals value of 0 is omitted from the output and reads back as 0.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int Goals { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string PlayerName { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string TeamName { get; set; }
    }
}
