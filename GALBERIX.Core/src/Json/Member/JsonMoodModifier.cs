/*
 * Maps an int mood to a decimal modifier. It carries both Serializable and DataContract, and zero
 * values are omitted under the data contract.
 */
using System;
using System.Runtime.Serialization;
using GALBERIX.Core.Json.Member;

namespace GALBERIX.Core.Json.Member
{
    [Serializable]
    [DataContract]
    public class JsonMoodModifier : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public int Mood { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public decimal Modifier { get; set; }
    }
}
