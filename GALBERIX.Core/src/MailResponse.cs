/*
 * The backend's answer to a mail request: a list of mails on top of the common response members.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class MailResponse : ResponseObject
    {
        [DataMember(EmitDefaultValue = false)]
        public List<MailData> Mails { get; set; }
    }
}
