/*
 * Reports whether a user is punished, together with a TypeID, an end date kept as a string and a
 * message.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json
{
    public class JsonPunishment : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)] public Guid UserID { get; set; }
        [DataMember(EmitDefaultValue = false)] public bool IsPunished { get; set; }
        [DataMember(EmitDefaultValue = false)] public int TypeID { get; set; }
        [DataMember(EmitDefaultValue = false)] public String EndDate { get; set; }
        [DataMember(EmitDefaultValue = false)] public String Message { get; set; }
    }
}
