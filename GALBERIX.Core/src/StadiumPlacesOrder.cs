/*
 * Orders Count places of the kind that Id identifies; a zero Count or a Guid.Empty Id is not
 * serialized.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class StadiumPlacesOrder
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid Id { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int Count { get; set; }
    }
}
