using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    /// <summary>
    /// The squad for individual training: a player in training has an EndDate, his SkillIndex and the SkillChange it brings.
    /// </summary>
    [Serializable]
    [DataContract]
    public class IndividualTrainingData : ResponseObject
    {
        [DataMember(EmitDefaultValue = false)]
        public List<TrainingPlayerData> Players { get; set; }
        /// <summary>
        /// The price (€) of a training, and of renewing one.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int Price { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int MaxPlayers { get; set; }
    }
}
