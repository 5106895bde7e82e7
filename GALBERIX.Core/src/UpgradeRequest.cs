/*
 * Order request that adds a Strength amount, and a response that returns the resulting
 * SquadPlayerData.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [DataContract]
    [Serializable]
    public class UpgradeRequest : OrderRequest
    {
        [DataMember(EmitDefaultValue = false)]
        public decimal Strength { get; set; }
    }

    [DataContract]
    [Serializable]
    public class UpgradeResponse : ResponseObject
    {
        [DataMember(EmitDefaultValue = false)]
        public SquadPlayerData Player { get; set; }
    }
}
