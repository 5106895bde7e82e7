/*
 * One mail as the backend sends it: id, date text, sender name and integer sender type, subject,
 * body and a flag for unread. Every member has EmitDefaultValue false, so defaults such as a false
 * IsNew are left out when serialized.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class MailData
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid Id { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Date { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Sender { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int SenderType { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Subject { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Message { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool IsNew { get; set; }
    }
}
