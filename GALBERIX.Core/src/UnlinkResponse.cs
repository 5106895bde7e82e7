/*
 * Response carrying a Login and a Hash string. Either one is left out when null.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [DataContract]
    [Serializable]
    public class UnlinkResponse : ResponseObject
    {
        [DataMember(EmitDefaultValue = false)]
        public string Login { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Hash { get; set; }
    }
}
