/*
 * One row of a live match's two-column player list: a home and an away player name, each with its
 * own cell color, and a main-row flag for each side.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class LivePlayersItem
    {
        [DataMember(EmitDefaultValue = false)]
        public string HomePlayerName { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string AwayPlayerName { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public TableCellColor HomeColor { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public TableCellColor AwayColor { get; set; }
        /// <summary>
        /// The flags are kept per side, so the home and away cells of the same row can differ.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool IsMainHomePlayersRow { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool IsMainAwayPlayersRow { get; set; }
    }
}
