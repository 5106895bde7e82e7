/*
 * One sponsor offer: its OfferId, Name, Description, a Date as text, whether it was Accepted, a
 * Stars count and the Amounts as an array of OfferData. An offer that is not accepted serializes
 * without Accepted, and an OfferId of Guid.Empty is left out too.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class SponsorData
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid OfferId { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Name { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Description { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Date { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool Accepted { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int Stars { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public OfferData[] Amounts { get; set; }
    }
}
