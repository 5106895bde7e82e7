/*
 * Carries a search term and a numeric search type, with matching teams returned as
 * JsonExtendedTeam_League rows; a SearchType of 0 is not written.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using GALBERIX.Core.Json.Member;

namespace GALBERIX.Core.Json.Member
{
    [DataContract]
    public class JsonFriendSearch : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public String Term { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int SearchType { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<JsonExtendedTeam_League> Teams { get; set; }
    }
}
