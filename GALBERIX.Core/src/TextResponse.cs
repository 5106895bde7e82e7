/*
 * Response carrying a single text string; a null Text is left out when serialized.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class TextResponse : ResponseObject
    {
        [DataMember(EmitDefaultValue = false)]
        public string Text { get; set; }
    }
}
