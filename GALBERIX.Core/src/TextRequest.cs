/*
 * Request carrying a single text string, left out of serialization when null.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class TextRequest : RequestObject
    {
        [DataMember(EmitDefaultValue = false)]
        public string Text { get; set; }
    }
}
