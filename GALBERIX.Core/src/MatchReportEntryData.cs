/*
 * One event of a match report: the minute and second it happened, its type and source, a text,
 * whether to show the minute, and the home and away goal counts it carries.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class MatchReportEntryData
    {
        [DataMember(EmitDefaultValue = false)]
        public int Minute { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int Second { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public EventType Type { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool IsMinuteVisible { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public EventSource EventSource { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Message { get; set; }
        /// <summary>
        /// With EmitDefaultValue false, a zero goal count (or minute 0) is left out when serialized
        /// and reads back as 0.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int HomeTeamGoals { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int AwayTeamGoals { get; set; }
    }
}
