/*
 * Wraps one sponsor offer with two flags. The Member prefix selects the imported offer type over
 * this class of the same name.
 */
using System.Runtime.Serialization;
using GALBERIX.Core.Json.Member;

namespace GALBERIX.Core.Json
{
    [DataContract]
    public class JsonSponsorOffer : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public Member.JsonSponsorOffer Offer { get; set; }
        /// <summary>
        /// Only a true flag is serialized; an absent flag reads back as false.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool IsSecondary { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool IsStarsPurchase { get; set; }
    }
}
