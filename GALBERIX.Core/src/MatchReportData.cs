/*
 * A live match's report as the backend sends it (compressed JSON): both line-ups and the events.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class MatchReportData
    {
        [DataMember(EmitDefaultValue = false)]
        public List<LineUp> HomeLineUp { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<LineUp> AwayLineUp { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<MatchReportEntryData> MatchEvents { get; set; }
    }
}
