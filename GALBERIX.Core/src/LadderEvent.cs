/*
 * One event of a ladder match report: its minute, the home and away score, a message text, and
 * IsHome marking the side it belongs to.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class LadderEvent
    {
        [DataMember(EmitDefaultValue = false)]
        public int Minute { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int HomeScore { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int AwayScore { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Message { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool IsHome { get; set; }
    }
}
