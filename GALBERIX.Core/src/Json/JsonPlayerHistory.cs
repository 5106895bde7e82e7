/*
 * Pairs a PlayerID with that player's history entries.
 */
using GALBERIX.Core.Json.Member;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json
{
    [DataContract]
    public class JsonPlayerHistory : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)] public Guid PlayerID { get; set; }

        /// <summary>
        /// The Member prefix selects the entry type instead of this wrapper class of the same name.
        /// </summary>
        [DataMember(EmitDefaultValue = false)] public List<Member.JsonPlayerHistory> History { get; set; }
    }
}
