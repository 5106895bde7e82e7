/*
 * Purchase verification request carrying the order id, product id and purchase token. Any of them
 * left null is omitted when serialized.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [DataContract]
    [Serializable]
    public class VerifyPurchaseRequest : RequestObject
    {
        [DataMember(EmitDefaultValue = false)]
        public string OrderId { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string ProductId { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string PurchaseToken { get; set; }
    }
}
