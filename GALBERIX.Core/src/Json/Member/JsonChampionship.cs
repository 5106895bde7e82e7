/*
 * Pairs a championship id with its name. Either is omitted when it is Guid.Empty or null.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json.Member
{
    [DataContract]
    public class JsonChampionship : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid ID { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Name { get; set; }
    }
}
