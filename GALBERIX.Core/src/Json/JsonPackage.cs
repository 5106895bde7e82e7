/*
 * Describes one package: its Identifier, its start, end and special-end dates, the Money,
 * Medipacks and GTStars it holds, and its IsSpecial and IsOneTime flags.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json
{
    [DataContract]
    public class JsonPackage : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)] public String Identifier { get; set; }

        /// <summary>
        /// Dates are kept as unparsed strings, and a null date is omitted.
        /// </summary>
        [DataMember(EmitDefaultValue = false)] public String StartDate { get; set; }

        [DataMember(EmitDefaultValue = false)] public String EndDate { get; set; }

        [DataMember(EmitDefaultValue = false)] public int Money { get; set; }

        [DataMember(EmitDefaultValue = false)] public int Medipacks { get; set; }

        [DataMember(EmitDefaultValue = false)] public int GTStars { get; set; }
        /// <summary>
        /// IsSpecial and IsOneTime are omitted whenever they are false.
        /// </summary>
        [DataMember(EmitDefaultValue = false)] public bool IsSpecial { get; set; }
        [DataMember(EmitDefaultValue = false)] public bool IsOneTime { get; set; }
        [DataMember(EmitDefaultValue = false)] public string EndSpecialDate { get; set; }
    }
}
