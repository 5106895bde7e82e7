/*
 * The report of a ladder match: both sides' strength and the events minute by minute.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class LadderMatchReport
    {
        [DataMember(EmitDefaultValue = false)]
        public MatchTeamData Home { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public MatchTeamData Away { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<LadderEvent> Events { get; set; }
    }
}
