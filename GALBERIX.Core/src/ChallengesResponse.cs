/*
 * Challenge contracts. ChallengeData adds accept and decline state, a match id and a match date to
 * MatchData. ChallengesResponse bundles the challenges with friends and two date strings.
 * ChallengeReplyRequest answers one challenge by id.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class ChallengeData : MatchData
    {
        [DataMember(EmitDefaultValue = false)]
        public bool IsAccepted { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool IsDeclined { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public Guid MatchId { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string MatchDate { get; set; }
    }

    [Serializable]
    [DataContract]
    public class ChallengeReplyRequest : IdRequest
    {
        /// <summary>
        /// Because EmitDefaultValue is off, a reply with Accept false sends no Accept member, so
        /// the receiver reads the missing value as false.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool Accept { get; set; }
    }

    [Serializable]
    [DataContract]
    public class ChallengesResponse : ResponseObject
    {
        [DataMember(EmitDefaultValue = false)]
        public List<ChallengeData> Challenges { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<FriendData> Friends { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string MatchDate { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string EndDate { get; set; }
    }
}
