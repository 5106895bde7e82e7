/*
 * Carries app version data: a version string, a store link, an update-prompt flag and a
 * maintenance message. Null strings and a false flag are left out of the serialized output.
 */
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json
{
    [DataContract]
    public class JsonAppVersion : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)] public string Version { get; set; }

        [DataMember(EmitDefaultValue = false)] public string AppStoreUrl { get; set; }

        [DataMember(EmitDefaultValue = false)] public bool ShowUpdateMessage { get; set; }

        [DataMember(EmitDefaultValue = false)] public string MaintenanceMessage { get; set; }
    }
}
