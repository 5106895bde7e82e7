/*
 * Serializable tactic record of a Guid identifier, a name and an integer value; an empty Guid, a
 * null name or a zero value is left out when serialized.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class TacticData
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid ID { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Name { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int Value { get; set; }
    }
}
