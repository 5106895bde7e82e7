/*
 * Sends a purchase for a team, carrying the product Identifier, the Receipt text and whether the
 * purchase is a subscription. Return carries a string result.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json
{
    [DataContract]
    public class JsonPurchase : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid TeamID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Identifier { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Receipt { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool IsSubscription { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Return { get; set; }
    }
}
