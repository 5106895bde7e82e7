/*
 * Response carrying a list of matches plus home and away trikot strings. Because EmitDefaultValue
 * is false, null members are omitted from the serialized output.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [DataContract]
    [Serializable]
    public class MatchesResponse : ResponseObject
    {

        [DataMember(EmitDefaultValue = false)]
        public List<MatchData> Matches { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string HomeTrikot { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string AwayTrikot { get; set; }
    }
}
