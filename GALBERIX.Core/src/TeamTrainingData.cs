using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class TeamTrainingData : ResponseObject
    {
        [DataMember(EmitDefaultValue = false)]
        public int MainSkill { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int SubSkill { get; set; }
        /// <summary>
        /// In per cent; it falls the longer the same training is kept.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public decimal Efficiency { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public TeamTrainingStatus TrainingStatus { get; set; }
        /// <summary>
        /// When the efficiency falls next; absent when it can't fall further.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string DecreaseDate { get; set; }
    }
}
