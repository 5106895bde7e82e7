/*
 * Asks for one product by the Identifier that a ProductData carries, with a whole-number Cost.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class ProductRequest : RequestObject
    {
        [DataMember(EmitDefaultValue = false)]
        public string Identifier { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int Cost { get; set; }
    }
}
