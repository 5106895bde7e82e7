/*
 * Describes a team's stadium as a data contract: grass quality, name, visitor and earnings counts
 * for the last match, the average, the season and the total, and the admission price. All of these
 * counts are nullable longs, so for them the omitted default is null rather than zero.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json.Member
{
    [DataContract]
    public class JsonStadium : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid ID { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public Guid TeamID { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public int GrassQuality { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public String Name { set; get; }

        /// <summary>
        /// For example, VisitorsLastMatch = 0 is written as 0, whereas a GrassQuality of 0, a plain
        /// int, is left out.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public long? VisitorsLastMatch { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public long? VisitorsAverage { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public long? VisitorsThisSeason { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public long? VisitorsTotal { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public long? EarningsLastMatch { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public long? EarningsMatchesAverage { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public long? EarningsMatchesThisSeason { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public long? EarningsMatchesTotal { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public long? AdmissionPrice { set; get; }
    }
}
