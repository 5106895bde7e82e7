/*
 * Id request with a price and a premium flag; a zero price and a false flag are not serialized.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [DataContract]
    [Serializable]
    public class OrderRequest : IdRequest
    {
        [DataMember(EmitDefaultValue = false)]
        public long Price { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool IsPremium { get; set; }
    }
}
