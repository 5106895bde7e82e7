/*
 * The squad screen's data: the players, the players listed on the transfermarket as
 * TransfermarketPlayerData, the home shirt, and the costs of renaming, changing origin, changing
 * shirt and upgrading. TransfermarketMinHours is a minimum-hours value that sits beside each
 * player's TransfermarketMaxHours.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class SquadResponse : ResponseObject
    {
        [DataMember(EmitDefaultValue = false)]
        public List<SquadPlayerData> Players { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<TransfermarketPlayerData> PlayersOnTransfermarket { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string HomeShirt { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int CostRename { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int CostOrigin { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int CostShirt { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int CostUpgrade { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public double TransfermarketMinHours { get; set; }
    }
}
