/*
 * One shop product: what it grants in Money, GTStars and Medipacks, its decimal Cost, and a
 * StorePrice with its CurrencyCode. Section is a plain number and Identifier is the name a
 * ProductRequest sends back. Because of EmitDefaultValue = false, a product that grants no
 * medipacks lacks that member and reads back as 0.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class ProductData
    {
        [DataMember(EmitDefaultValue = false)]
        public string Identifier { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int Section { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Image { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Action { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public decimal Cost { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int Money { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int GTStars { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int Medipacks { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string CurrencyCode { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public double StorePrice { get; set; }
    }
}
