/*
 * Describes an emblem with a name, sort order, cost and visibility. An Order or Costs of 0 and a
 * false Visible are all left out on write and read back as those defaults.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json.Member
{
    [DataContract]
    public class JsonEmblem : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid ID { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Name { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int Order { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int Costs { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool Visible { get; set; }
    }
}
