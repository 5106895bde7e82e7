/*
 * Gathers one match together with its report, the home stadium size and the formations that were
 * used.
 */
using GALBERIX.Core.Json.Member;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json
{
    [DataContract]
    public class JsonMatchDetails : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public JsonExtendedMatch Match { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Report { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int HomeStadiumSize { get; set; }

        /// <summary>
        /// Member.JsonMatchFormation is named in full, because this namespace has its own
        /// JsonMatchFormation wrapper class.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public List<Member.JsonMatchFormation> Formations { get; set; }
    }
}
