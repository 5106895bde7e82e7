using GALBERIX.Core.Json.Member;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [DataContract]
    [Serializable]
    public class TrainingProgressResponse : ResponseObject
    {
        /// <summary>
        /// A nested list of progress entries, a list of lists, as the server sends it. Nothing here
        /// gives meaning to either level of nesting.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public List<List<TrainingProgressData>> Progress { get; set; }
    }

    [DataContract]
    [Serializable]
    public class TrainingPlayerData : PlayerData
    {
        [DataMember(EmitDefaultValue = false)]
        public int SkillIndex { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public decimal SkillChange { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public decimal TotalChange { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public decimal[] Skills { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool HasContract { get; set; }
        /// <summary>
        /// Not serialized. It is computed from the inherited EndDate and is true when EndDate is
        /// null or empty.
        /// </summary>
        public bool IsFree => string.IsNullOrEmpty(EndDate);
    }
}
