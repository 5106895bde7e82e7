/*
 * Records one challenge between two teams, each with team and country Guids. It also holds
 * challenge and match dates as strings, the resulting match ID, a flat result summary and an
 * optional nested JsonExtendedMatch. The flat names, scores and logos sit beside MatchObject's own
 * copies, and this class does not keep them in step.
 */
using System;
using System.Runtime.Serialization;
using GALBERIX.Core.Json.Member;

namespace GALBERIX.Core.Json.Member
{
    [DataContract]
    public class JsonMatchChallenge : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid ID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Guid TeamID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Guid CountryID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Guid ChallengerTeamID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Guid ChallengerCountryID { get; set; }

        /// <summary>
        /// A false value is omitted like any other default, so receivers have to treat a missing
        /// flag as false.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool IsMyChallenge { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public String ChallengeDate { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public String MatchDate { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Guid MatchID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public String HomeTeamName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? HomeScore { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public String AwayTeamName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? AwayScore { get; set; }

        /// <summary>
        /// Left out entirely when null.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public JsonExtendedMatch MatchObject { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public String HomeTeamLogo { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public String AwayTeamLogo { get; set; }
    }
}
