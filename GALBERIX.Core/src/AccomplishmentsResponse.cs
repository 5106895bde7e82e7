/*
 * Data contracts for a response that carries a list of accomplishments, each with a name and an
 * image string; since EmitDefaultValue is off, a null name, image or list is left out of the
 * serialized payload.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class AccomplishmentData
    {
        [DataMember(EmitDefaultValue = false)]
        public string Name { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Image { get; set; }
    }

    [Serializable]
    [DataContract]
    public class AccomplishmentsResponse : ResponseObject
    {
        [DataMember(EmitDefaultValue = false)]
        public List<AccomplishmentData> Accomplishments { get; set; }
    }
}
