/*
 * Ties a formation string to one match and one team by their Guids; the string is stored as sent
 * and not parsed here.
 */
using System;
using System.Runtime.Serialization;
using GALBERIX.Core.Json.Member;

namespace GALBERIX.Core.Json.Member
{
    [DataContract]
    public class JsonMatchFormation : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid ID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Guid MatchID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Guid TeamID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Formation { get; set; }

    }
}
