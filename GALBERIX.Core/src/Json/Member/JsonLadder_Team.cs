/*
 * Serializable standing of one team in one ladder, keyed by LadderID and TeamID. It holds average
 * strength, points, match and goal counts, wins, losses, position change, rank and display data.
 * Only wins and losses are stored as result counts, and nothing here derives points from the other
 * values.
 */
using System;
using System.Runtime.Serialization;
using GALBERIX.Core.Json.Member;

namespace GALBERIX.Core.Json.Member
{
    [DataContract]
    public class JsonLadder_Team : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid LadderID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Guid TeamID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public decimal AverageStrength { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int Points { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int Matches { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int GoalsScored { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int GoalsAgainst { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int Wins { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int Losses { get; set; }

        /// <summary>
        /// A value of 0 is not written, so a zero change and an unset one arrive alike.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int PosChange { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Guid TeamCountryID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int TeamRank { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public String TeamName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public String TeamLogo { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public String TeamLastActivity { get; set; }

        /// <summary>
        /// A second team Guid beside TeamID; like the other Guids it is dropped when equal to
        /// Guid.Empty.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Guid ForeignTeamID { get; set; }
    }
}
