/*
 * Holds the emblem, trikot and mood-modifier definition lists, each typed from the Json.Member
 * namespace; a null list is omitted when serialized.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json
{
    [Serializable]
    [DataContract]
    public class JsonDefinitions : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public List<Member.JsonEmblem> Emblems { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<Member.JsonTrikot> Trikots { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<Member.JsonMoodModifier> MoodModifiers { get; set; }
    }
}
