/*
 * Response wrapping one TeamData; a null TeamData is left out of the serialized response.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class TeamDataResponse : ResponseObject
    {
        [DataMember(EmitDefaultValue = false)]
        public TeamData TeamData { get; set; }
    }
}
