using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    /// <summary>
    /// A team's row of the ladder. Played marks a team the user has already challenged in this
    /// ladder; a negative strength or points value is one the backend does not tell.
    /// </summary>
    [Serializable]
    [DataContract]
    public class LadderTeamData
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid TeamId { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Name { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Logo { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Country { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public decimal Strength { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int Points { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int GoalsScored { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int GoalsReceived { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool IsMine { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool Played { get; set; }

        public TableCellColor GetTeamColor()
        {
            return IsMine ? TableCellColor.Highlight : TableCellColor.Default;
        }
    }
}
