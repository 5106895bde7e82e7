/*
 * Response that carries the BuildingData for a building, sent on top of the common response
 * fields.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class UnderConstructionResponse : ResponseObject
    {
        [DataMember(EmitDefaultValue = false)]
        public BuildingData Building { get; set; }
    }
}
