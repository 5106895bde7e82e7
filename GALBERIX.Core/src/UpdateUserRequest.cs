/*
 * Request that carries a UserData object to update, and a response with the email and Facebook
 * reward amounts. A reward of zero is omitted when serialized.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [DataContract]
    [Serializable]
    public class UpdateUserRequest : RequestObject
    {
        [DataMember(EmitDefaultValue = false)]
        public UserData UserData { get; set; }
    }

    [DataContract]
    [Serializable]
    public class UpdateUserResponse : ResponseObject
    {
        [DataMember(EmitDefaultValue = false)]
        public decimal EmailReward { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public decimal FacebookReward { get; set; }
    }
}
