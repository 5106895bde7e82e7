/*
 * Sends a MatchFormationData on top of IdRequest's members, with two flags, Default and Friendly;
 * a false flag is not serialized.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class SaveLineupRequest : IdRequest
    {
        [DataMember(EmitDefaultValue = false)]
        public bool Default { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool Friendly { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public MatchFormationData FormationData { get; set; }
    }
}
