/*
 * Request payload naming a match by id with two flags; false flags and an empty Guid are not
 * emitted when it is serialized.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{

    [DataContract]
    public class MatchInfo : ServiceObject
    {

        [DataMember(EmitDefaultValue = false)]
        public Guid MatchId { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool IsFriendly { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool IsLadder { get; set; }

    }

}
