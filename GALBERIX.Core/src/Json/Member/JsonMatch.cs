/*
 * Base serialized match record: season, league, match type, both teams' tactics and push flags,
 * date, matchday, and nullable scores and strengths. JsonExtendedMatch repeats most of these
 * members but derives from ServiceObject rather than from this class, so a change to one is not
 * carried over to the other.
 */
using System;
using System.Runtime.Serialization;
using GALBERIX.Core.Json.Member;

namespace GALBERIX.Core.Json.Member
{
    [DataContract]
    public class JsonMatch : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid ID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Guid SeasonID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Guid LeagueID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Guid MatchTypeID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Guid HomeTeamID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Guid HomeMatchTacticID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool HomePushEnabled { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Guid AwayTeamID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Guid AwayMatchTacticID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool AwayPushEnabled { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public String Date { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int Matchday { get; set; }

        /// <summary>
        /// Nullable scores keep a real 0 apart from no score: a 0:0 match writes both values, while
        /// a match with null scores writes neither.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int? HomeScore { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? AwayScore { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? HomeStrength { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? AwayStrength { get; set; }
    }
}
