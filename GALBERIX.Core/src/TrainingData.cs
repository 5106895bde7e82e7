/*
 * Response for the whole Training screen, one part per tab: team training, tactic training,
 * training camp and individual training. TrainingViewModel hands each part to its tab's view
 * model, and a null part is left out when serialized.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    /// <summary>
    /// The four tabs of the Training screen.
    /// </summary>
    [Serializable]
    [DataContract]
    public class TrainingData : ResponseObject
    {
        [DataMember(EmitDefaultValue = false)]
        public TeamTrainingData TeamTraining { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public TacticTrainingData TacticTraining { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public TrainingCampData TrainingCamp { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public IndividualTrainingData IndividualTraining { get; set; }
    }
}
