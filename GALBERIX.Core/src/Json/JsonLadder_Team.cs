/*
 * Carries a ladder ID, the IsJoin and IsTop flags, and a list of team entries for the ladder.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json
{
    [DataContract]
    public class JsonLadder_Team : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)] public Guid LadderID { get; set; }

        [DataMember(EmitDefaultValue = false)] public bool IsJoin { get; set; }

        [DataMember(EmitDefaultValue = false)] public bool IsTop { get; set; }

        /// <summary>
        /// The Member prefix picks the type from the Member namespace rather than this class of the
        /// same name.
        /// </summary>
        [DataMember(EmitDefaultValue = false)] public List<Member.JsonLadder_Team> Ladder_Teams { get; set; }
    }
}
