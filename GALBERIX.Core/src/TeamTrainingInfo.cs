using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class TeamTrainingInfo : RequestObject
    {
        /// <summary>
        /// One of the four main skills (index in Skill.GetAllSkills()).
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int MainSkill { get; set; }
        /// <summary>
        /// One of the other skills, counted from the first one after the main skills.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int SubSkill { get; set; }
    }
}
