/*
 * Wraps a Member formation for one match. It adds the match ID, both team names, the match date as
 * text, three flags for the kind of formation and a team strength. Null, false and zero values are
 * not emitted.
 */
using System;
using System.Runtime.Serialization;
using GALBERIX.Core.Json.Member;

namespace GALBERIX.Core.Json
{
    [DataContract]
    public class JsonMatchFormation : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid MatchID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string HomeTeamName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string AwayTeamName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string MatchDate { get; set; }

        /// <summary>
        /// The type is qualified with Member because the bare name would resolve to this enclosing
        /// class.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Member.JsonMatchFormation MatchFormation { get; set; }

        /// <summary>
        /// The three kind flags are independent bools, and each one that is false is left out of
        /// the output.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool IsStandardFormation { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool IsLadderMatchFormation { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool IsFriendlyMatchFormation { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int TeamStrength { get; set; }
    }
}
