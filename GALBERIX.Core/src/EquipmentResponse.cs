/*
 * Answer with four EquipmentData lists: shirts and emblems, each split into a general list and a
 * My list. Any list left null is omitted from the message.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class EquipmentResponse : ResponseObject
    {
        [DataMember(EmitDefaultValue = false)]
        public List<EquipmentData> Shirts { get; set; }
        /// <summary>
        /// MyShirts and MyEmblems use the same EquipmentData shape as the general lists.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public List<EquipmentData> MyShirts { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<EquipmentData> Emblems { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<EquipmentData> MyEmblems { get; set; }
    }
}
