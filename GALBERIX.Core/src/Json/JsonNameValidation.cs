/*
 * Returns a name together with IsValid, which tells whether the name passed validation.
 */
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json
{
    public class JsonNameValidation : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)] public bool IsValid { get; set; }
        [DataMember(EmitDefaultValue = false)] public string Name { get; set; }
    }
}
