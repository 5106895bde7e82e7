/*
 * Response for tactic training: the selected tactic's Guid and a list of bonuses, each a tactic
 * with its counter tactics.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class TacticTrainingData : ResponseObject
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid SelectedTacticId { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public TacticBonus[] TacticBonusList { get; set; }
    }
}
