/*
 * Wraps a list of JsonPackage entries; a null list is not emitted.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json
{
    [DataContract]
    public class JsonPackages : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)] public List<JsonPackage> Packages { get; set; }
    }
}
