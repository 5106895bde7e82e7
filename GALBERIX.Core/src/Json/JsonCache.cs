/*
 * Names a cache and carries an appendix string with it; either one is omitted when null.
 */
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json
{
    [DataContract]
    public class JsonCache : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)] public string CacheName { get; set; }

        [DataMember(EmitDefaultValue = false)] public string Appendix { get; set; }
    }
}
