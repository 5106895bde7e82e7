/*
 * Serializable pairing of one tactic with an array of counter tactics; a null member is left out
 * when serialized.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class TacticBonus
    {
        [DataMember(EmitDefaultValue = false)]
        public TacticData Tactic { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public CounterTactic[] CounterTactics { get; set; }
    }
}
