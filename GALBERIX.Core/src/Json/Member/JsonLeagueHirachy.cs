/*
 * Node of a league tree. Parent holds another node's Guid, and a Guid.Empty parent is not written.
 * Order is nullable, so 0 is sent and only null is dropped.
 */
using System;
using System.Runtime.Serialization;
using GALBERIX.Core.Json.Member;

namespace GALBERIX.Core.Json.Member
{
    [DataContract]
    public class JsonLeagueHirachy : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid ID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Guid ChampionshipID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Guid Parent { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public String Name { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? Order { get; set; }
    }
}
