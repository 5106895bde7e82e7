/*
 * Holds a test match setup and result: the other team's name and id, both scores, a formation
 * string and two tactic ids.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json
{
    [DataContract]
    public class JsonTestMatch : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public string TeamName { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public Guid TeamID { get; set; }
        /// <summary>
        /// These are plain ints, so a score of 0 is omitted from the output and reads back as 0.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int HomeScore { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int AwayScore { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Formation { get; set; }
        /// <summary>
        /// Both tactic members are Guids, so an unset value, Guid.Empty, is left out.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Guid MatchTacticID { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public Guid MatchTacticOfBot { get; set; }
    }
}
