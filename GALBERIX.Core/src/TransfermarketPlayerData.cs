/*
 * A player on the transfer market and its highest bid so far.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class TransfermarketPlayerData : PlayerData
    {
        [DataMember(EmitDefaultValue = false)]
        public decimal Bid { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string BidTeamName { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string BidTeamLogo { get; set; }
    }
}
