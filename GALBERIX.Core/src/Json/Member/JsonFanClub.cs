/*
 * Serializable record of one fan club with its ID, team ID, name and fan count; Fans is a long,
 * and a count of 0 is left out of the output.
 */
using System;
using System.Runtime.Serialization;
using GALBERIX.Core.Json.Member;

namespace GALBERIX.Core.Json.Member
{
    [DataContract]
    public class JsonFanClub : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid ID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Guid TeamID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public String Name { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public long Fans { get; set; }
    }
}
