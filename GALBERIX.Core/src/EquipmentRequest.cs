/*
 * Request naming an item by the inherited Id, with Equipment, Cost and InUse as ints; any of them
 * left at zero is omitted from the message.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class EquipmentRequest : IdRequest
    {
        [DataMember(EmitDefaultValue = false)]
        public int Equipment { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int Cost { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int InUse { get; set; }
    }
}
