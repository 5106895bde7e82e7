/*
 * Returns the Main and Secondary sponsor, each null when absent, the NegotiateCost as an int and
 * the ManagerName.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class SponsorsResponse : ResponseObject
    {
        [DataMember(EmitDefaultValue = false)]
        public SponsorData Main { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public SponsorData Secondary { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int NegotiateCost { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string ManagerName { get; set; }
    }
}
