/*
 * Preview of a ladder challenge: both sides as LadderChallengeTeam, the ladder date as a string,
 * the points for a win and for a loss, and the match's money and stamina costs.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class LadderChallengeResponse : ResponseObject
    {
        [DataMember(EmitDefaultValue = false)]
        public LadderChallengeTeam HomeTeam { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public LadderChallengeTeam AwayTeam { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string LadderDate { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int WinPoints { get; set; }
        /// <summary>
        /// Each int here is omitted from the message when it is 0 and reads back as 0.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int LosePoints { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int MatchCost { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int StaminaCost { get; set; }
    }
}
