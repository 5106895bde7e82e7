/*
 * Carries an HTML string with an integer context ID; a context ID of 0 is not emitted.
 */
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json
{
    [DataContract]
    public class JsonHtml : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)] public int ContextID { get; set; }

        [DataMember(EmitDefaultValue = false)] public string HTML { get; set; }
    }
}
