/*
 * Identifies a kit by id and whether it is the home one. A false IsHome is omitted from the
 * output.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json
{
    [DataContract]
    public class JsonTrikot : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid ID { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool IsHome { get; set; }
    }
}
