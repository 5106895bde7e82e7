/*
 * Pairs a mail type's Guid with its Type text, in the same ID-plus-string form used by several
 * match lookup contracts.
 */
using System;
using System.Runtime.Serialization;
using GALBERIX.Core.Json.Member;

namespace GALBERIX.Core.Json.Member
{
    [DataContract]
    public class JsonMailType : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid ID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public String Type { get; set; }
    }
}
