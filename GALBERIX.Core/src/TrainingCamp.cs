/*
 * Wire contracts for training camps: a booking request that names a camp by Identifier with a
 * premium flag, and a response that lists camp items with an update cost and an update-enabled
 * flag. Members left at their default value are omitted when serialized.
 */
using GALBERIX.Core.Json.Member;
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [DataContract]
    [Serializable]
    public class TrainingCampBookInfo : RequestObject
    {
        [DataMember(EmitDefaultValue = false)]
        public string Identifier { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool PremiumBooking { get; set; }
    }

    [DataContract]
    [Serializable]
    public class TrainingCampData : ResponseObject
    {
        [DataMember(EmitDefaultValue = false)]
        public TrainingCampItem[] CampItems { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int UpdateCampsCost { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool IsUpdateEnabled { get; set; }
    }
}
