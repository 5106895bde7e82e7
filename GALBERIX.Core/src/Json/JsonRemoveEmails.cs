/*
 * Carries a list of Guid IDs for an e-mail removal; a null list is omitted.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json
{
    [DataContract]
    public class JsonRemoveEmails : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public List<Guid> IDs { get; set; }
    }
}
