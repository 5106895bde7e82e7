/*
 * Returns sponsors and sponsor offers together in one contract.
 */
using GALBERIX.Core.Json.Member;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json
{
    [DataContract]
    public class JsonSponsor : ServiceObject
    {
        /// <summary>
        /// The Member prefix is needed because inside this namespace the bare name JsonSponsor
        /// resolves to this class, not the imported one.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public List<Member.JsonSponsor> Sponsors { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<Member.JsonSponsorOffer> Offers { get; set; }
    }
}
