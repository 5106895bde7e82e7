/*
 * Wraps a list of JsonFanClub records; a null list is omitted from output, while an empty list is
 * still written.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using GALBERIX.Core.Json.Member;

namespace GALBERIX.Core.Json.Member
{
    [DataContract]
    public class JsonFanClubs : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public List<JsonFanClub> FanClubs { get; set; }
    }
}
