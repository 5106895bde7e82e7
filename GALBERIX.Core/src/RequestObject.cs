/*
 * Base of the new backend's request bodies: the envelope that PrepareRequest fills and
 * ICrypterService signs.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    /// <summary>
    /// Every member has EmitDefaultValue = false, so while it is null, or 0 in the case of
    /// Platform, it is left out of the serialized body rather than sent empty.
    /// </summary>
    [Serializable]
    [DataContract]
    public class RequestObject : IRequestObject
    {
        [DataMember(EmitDefaultValue = false)]
        public string Signature { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Token { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Locale { get; set; }
        /// <summary>
        /// UtcOffset travels as text, not as a number.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string UtcOffset { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Culture { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int Platform { get; set; }
    }
}
