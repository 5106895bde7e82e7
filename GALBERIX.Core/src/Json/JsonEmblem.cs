/*
 * Carries only an emblem ID; an empty Guid is not emitted.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json
{
    [DataContract]
    public class JsonEmblem : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid ID { get; set; }
    }
}
