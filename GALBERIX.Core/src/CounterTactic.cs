/*
 * A counter tactic as the server sends it: its id and name, its bonus and its highest possible
 * bonus. Members with default values are omitted when serialized.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class CounterTactic
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid TacticId { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string TacticName { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public decimal Bonus { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public decimal MaxBonus { get; set; }
    }
}
