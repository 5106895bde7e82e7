/*
 * Answer listing FriendData entries; a null list is omitted from the message.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class FriendsResponse : ResponseObject
    {
        [DataMember(EmitDefaultValue = false)]
        public List<FriendData> Friends { get; set; }
    }
}
