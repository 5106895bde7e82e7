/*
 * Returns the notification switches together with the user's data in one reply; either is null
 * when the reply leaves it out.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class PreferencesResponse : ResponseObject
    {
        [DataMember(EmitDefaultValue = false)]
        public NotificationSettings NotificationSettings { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public UserData UserData { get; set; }
    }
}
