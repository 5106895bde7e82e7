/*
 * Represents one press release of a team as a data contract, with an ID, a public flag, the date
 * as an unparsed string, a headline and text. Because default values are not emitted, a non-public
 * release sends no IsPublic key at all.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json.Member
{
    [DataContract]
    public class JsonPressRelease : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid ID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool IsPublic { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Guid TeamID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public String Date { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public String Headline { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public String Text { get; set; }
    }
}
