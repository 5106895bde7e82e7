using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    /// <summary>
    /// A player of the squad as the lineup shows him: with his strength on each position.
    /// </summary>
    [Serializable]
    [DataContract]
    public class LineupPlayerData : SquadPlayerData
    {
        /// <summary>
        /// The player's strength by position id (MatchSystemFieldData.PositionId).
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Dictionary<Guid, decimal> PositionStrengths { get; set; }

        public decimal GetStrengthForPositionId(Guid positionId)
        {
            if (PositionStrengths != null && PositionStrengths.TryGetValue(positionId, out var strength))
            {
                return strength;
            }
            return 0;
        }
    }
}
