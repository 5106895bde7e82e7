/*
 * Generic response that carries a single decimal value. A value of zero is omitted when
 * serialized.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [DataContract]
    [Serializable]
    public class ValueResponse : ResponseObject
    {
        [DataMember(EmitDefaultValue = false)]
        public decimal Value { get; set; }
    }
}
