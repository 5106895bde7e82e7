/*
 * Returns lists of ladders together with the caller's own ladder team entries.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using GALBERIX.Core.Json.Member;

namespace GALBERIX.Core.Json
{
    [DataContract]
    public class JsonLadder : ServiceObject
    {
        /// <summary>
        /// Both types are qualified with Member, because the bare name JsonLadder would refer to
        /// this wrapper class.
        /// </summary>
        [DataMember(EmitDefaultValue = false)] public List<Member.JsonLadder> Ladders { get; set; }
        [DataMember(EmitDefaultValue = false)] public List<Member.JsonLadder_Team> MyLadderTeam { get; set; }
    }
}
