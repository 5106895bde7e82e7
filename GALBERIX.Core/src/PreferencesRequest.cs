/*
 * Carries the user's notification switches inside the token and signature envelope of
 * RequestObject.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class PreferencesRequest : RequestObject
    {
        [DataMember(EmitDefaultValue = false)]
        public NotificationSettings NotificationSettings { get; set; }
    }
}
