/*
 * Serializable message for a team: ID, team Guid, mail type Guid, date as a string, subject, body,
 * an Extra string and sender name. Empty strings are still written, while null strings and
 * Guid.Empty values are omitted from output.
 */
using System;
using System.Runtime.Serialization;
using GALBERIX.Core.Json.Member;

namespace GALBERIX.Core.Json.Member
{
    [DataContract]
    public class JsonMail : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid ID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Guid TeamID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Guid MailTypeID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public String Date { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public String Subject { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public String Message { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public String Extra { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public String Sender { get; set; }
    }
}
