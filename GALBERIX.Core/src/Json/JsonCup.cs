/*
 * Bundles cups and their matches in two lists.
 */
using GALBERIX.Core.Json.Member;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json
{
    [DataContract]
    public class JsonCup : ServiceObject
    {
        /// <summary>
        /// Member.JsonCup has to be qualified, because inside this namespace the bare name JsonCup
        /// means this wrapper class itself.
        /// </summary>
        [DataMember(EmitDefaultValue = false)] public List<Member.JsonCup> Cups { get; set; }
        [DataMember(EmitDefaultValue = false)] public List<JsonCupMatch> Matches { get; set; }
    }
}
