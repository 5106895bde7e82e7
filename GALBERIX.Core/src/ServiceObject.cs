/*
 * Base of the old backend's messages (Json/, Json/Member/): one object carries the request's
 * envelope (token, signature, locale) out and the response's status back.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class ServiceObject : RequestObject, IServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public string ErrorMessage { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public ResponseStatus Status { get; set; }
    }
}
