/*
 * Response carrying one match's data and a report string; null members are left out when it is
 * serialized.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [DataContract]
    [Serializable]
    public class MatchDetailsResponse : ResponseObject
    {
        [DataMember(EmitDefaultValue = false)]
        public string Report { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public MatchData Match { get; set; }
    }
}
