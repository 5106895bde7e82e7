/*
 * Names a player and a skill index for IndividualTrainingViewModel's start, renew and cancel
 * requests; a SkillIndex of 0 is omitted and reads back as 0.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class IndividualTrainingInfo : RequestObject
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid PlayerId { get; set; }
        /// <summary>
        /// Index in Skill.GetAllSkills().
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int SkillIndex { get; set; }
    }
}
