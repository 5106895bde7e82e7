/*
 * Id request that adds a country Guid, left out of the output when it holds its default.
 */
using System.Runtime.Serialization;
using System;

namespace GALBERIX.Core
{
    [DataContract]
    [Serializable]
    public class OriginRequest : IdRequest
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid CountryId { get; set; }
    }
}
