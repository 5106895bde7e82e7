/*
 * Wraps a single date kept as a string; it is omitted when null.
 */
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json
{
    [DataContract]
    public class JsonDate : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)] public string Date { get; set; }
    }
}
