/*
 * Holds a player's training history for one Skill, given as an int, as a list of entries.
 */
using GALBERIX.Core.Json.Member;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json
{
    [DataContract]
    public class JsonPlayerTrainingHistory : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)] public Guid PlayerID { get; set; }
        [DataMember(EmitDefaultValue = false)] public int Skill { get; set; }

        /// <summary>
        /// The type is qualified with Member, since the bare name would denote this class.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public List<Member.JsonPlayerTrainingHistory> Values { get; set; }
    }
}
