/*
 * A shirt or emblem as listed in EquipmentResponse, with its image and cost; each member is
 * serialized only when it differs from its default value.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class EquipmentData
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid Id { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Image { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int Cost { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int InUse { get; set; }
    }
}
