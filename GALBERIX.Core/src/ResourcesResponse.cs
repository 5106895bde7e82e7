/*
 * Money is a long, while GTStars and Medipacks are int; any of them at 0 is left out and reads
 * back as 0.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class ResourcesResponse : ResponseObject
    {
        [DataMember(EmitDefaultValue = false)]
        public long Money { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int GTStars { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int Medipacks { get; set; }
    }
}
