/*
 * Pairs the friendly's ID with the foreign team's ID; either Guid is dropped when it is empty.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json
{
    [DataContract]
    public class JsonFriendly: ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid ID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Guid ForeignTeamID { get; set; }
    }
}
