/*
 * Hands back a Login and a Password as plain strings; either is null when the reply leaves it out.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class RegisterResponse : ResponseObject
    {
        [DataMember(EmitDefaultValue = false)]
        public string Login { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Password { get; set; }
    }
}
