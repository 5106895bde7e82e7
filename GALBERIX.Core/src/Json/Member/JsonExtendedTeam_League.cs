/*
 * Holds one team's league table row for serialization: team, manager and league names, logo, and
 * standings split into home and away counts for matches, results, goals, points and positions. No
 * totals are stored or derived here, so a combined figure such as total points has to be summed
 * from PointsHome and PointsAway.
 */
using System;
using System.Runtime.Serialization;
using GALBERIX.Core.Json.Member;

namespace GALBERIX.Core.Json.Member
{
    [DataContract]
    public class JsonExtendedTeam_League : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public String TeamName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string ManagerName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public String LeagueName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public String Logo { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Guid TeamID { get; set; }

        /// <summary>
        /// Every counter is a plain int with EmitDefaultValue false, so zeros are not written. A
        /// team with no away matches yet sends none of the zero away fields, and a receiver reads
        /// them back as 0.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int MatchesAway { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int MatchesHome { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int WinsHome { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int DrawsHome { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int LossesHome { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int WinsAway { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int DrawsAway { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int LossesAway { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int GoalsScoredHome { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int GoalsScoredAway { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int GoalsAgainstHome { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int GoalsAgainstAway { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int PointsAway { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int PointsHome { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int Position { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int PositionHome { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int PositionAway { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Guid CountryID { get; set; }

        /// <summary>
        /// Kept as a string, like the other dates in these contracts, and not parsed here.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public String TeamLastActivity { get; set; }
    }
}
