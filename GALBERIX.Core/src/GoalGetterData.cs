using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    /// <summary>
    /// A player of the league's scorer list.
    /// </summary>
    [Serializable]
    [DataContract]
    public class GoalGetterData : PlayerData
    {
        [DataMember(EmitDefaultValue = false)]
        public int Goals { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string TeamName { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string TeamLogo { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool IsMine { get; set; }

        /// <summary>
        /// The user's own players stand out.
        /// </summary>
        public TableCellColor GetPlayerColor()
        {
            return IsMine ? TableCellColor.Highlight : TableCellColor.Default;
        }
    }
}
