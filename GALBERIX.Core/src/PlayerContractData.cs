/*
 * Contract data for a player: a resolution string and an array of contract items; null members are
 * not serialized.
 */
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [DataContract]
    public class PlayerContractData : ServiceObject
    {

        [DataMember(EmitDefaultValue = false)]
        public string Resolution { get; set; }
      
        [DataMember(EmitDefaultValue = false)]
        public PlayerContractItem[] Contracts { get; set; }

    }
}
