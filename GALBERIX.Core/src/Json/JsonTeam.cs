/*
 * Gathers a team and its related state into one data contract: user, likes, press releases,
 * accomplishments, mails, last and next match, kits, emblems, challenges and training. Every
 * member is optional in the serialized form, because nulls, zeros, false and Guid.Empty are all
 * omitted.
 */
using GALBERIX.Core.Json.Member;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json
{
    [DataContract]
    public class JsonTeam : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid LeagueID { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool ForceUpdate { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public JsonUser User { get; set; }

        /// <summary>
        /// A LastStrength of 0 is not written and reads back as 0.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int LastStrength { get; set; }
        
        /// <summary>
        /// Member.JsonTeam is the inner team record. The prefix is needed because JsonTeam alone
        /// resolves to this enclosing class.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Member.JsonTeam Team { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public JsonExtendedPlayer LastScoutedYouthPlayer { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<Member.JsonTeamLike> TeamLikes { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<JsonPressRelease> PressReleases { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<JsonAccomplishment> Accomplishments { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<JsonMail> Mails { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public JsonExtendedMatch LastMatch { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public JsonExtendedMatch NextMatch { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<JsonTeam_Trikot> Trikots { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<JsonTeam_Emblem> Emblems { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<JsonMatchChallenge> MatchChallenges { get; set; }
        /// <summary>
        /// This holds a single JsonTrainingExercise contract, which itself carries the exercise
        /// list, rather than a list here.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public JsonTrainingExercise TrainingExercises { get; set; }
    }
}
