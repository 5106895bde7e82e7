/*
 * A search by Text in a given Language; each string is left out of the body when null.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class SearchRequest : RequestObject
    {
        [DataMember(EmitDefaultValue = false)]
        public string Text { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Language { get; set; }
    }
}
