/*
 * A friend's team in the friends list: its id, name, logo, country and decimal strength; the user
 * name; two like flags, one in each direction; and a challenge's Guid and int status. An empty
 * ChallengeId or a zero ChallengeStatus is omitted when serialized and reads back as the default.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class FriendData
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid TeamId { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string TeamName { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string TeamLogo { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Country { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public decimal Strength { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string UserName { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool MyLike { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool LikesMe { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public Guid ChallengeId { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int ChallengeStatus { get; set; }
    }
}
