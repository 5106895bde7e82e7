/*
 * The result of a Facebook sign-in.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    /// <summary>
    /// Carries the CallbackType reached after sign-in together with the Facebook user's id and
    /// email; null strings are omitted when serialized.
    /// </summary>
    [Serializable]
    [DataContract]
    public class FacebookAuthResult
    {
        [DataMember(EmitDefaultValue = false)]
        public CallbackType CallBack { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string UserId { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Email { get; set; }
    }
}
