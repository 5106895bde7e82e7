/*
 * Response with a resolution string and a list of contract items, the list counterpart of the
 * array in PlayerContractData.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [DataContract]
    public class PlayerContractResponse : ResponseObject
    {
        [DataMember(EmitDefaultValue = false)]
        public string Resolution { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<PlayerContractItem> Contracts { get; set; }
    }
}
