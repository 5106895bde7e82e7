/*
 * A player's match record as the backend returns it: matches, goals, hattricks, yellow cards and
 * red cards. Each is counted over three spans: this season, in total with this team, and in total
 * overall. Every counter has EmitDefaultValue = false, so a zero is not sent and a missing member
 * deserializes as 0.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class PlayerStatisticsResponse : ResponseObject
    {
        /// <summary>
        /// Each statistic below follows this triple of names, ThisSeason, TotalThisTeam and Total,
        /// so a new statistic should keep the same three spans.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int MatchesThisSeason { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int MatchesTotalThisTeam { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int MatchesTotal { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int GoalsScoredThisSeason { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int GoalsScoredTotalThisTeam { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int GoalsScoredTotal { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int HattricksThisSeason { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int HattricksTotalThisTeam { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int HattricksTotal { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int YellowCardsThisSeason { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int YellowCardsTotalThisTeam { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int YellowCardsTotal { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int RedCardsThisSeason { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int RedCardsTotalThisTeam { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int RedCardsTotal { get; set; }
    }
}
