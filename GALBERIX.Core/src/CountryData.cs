/*
 * A country as the server sends it: its id, name and short form. Members with default values are
 * omitted when serialized.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class CountryData
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid Id { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Name { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Short { get; set; }
    }
}
