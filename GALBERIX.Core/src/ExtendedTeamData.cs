/*
 * The user's own club with the figures of the club screen.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    /// <summary>
    /// Adds the club-screen figures to the inherited TeamData members. Zero counts and null strings
    /// are omitted when serialized, so they read back as defaults.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ExtendedTeamData : TeamData
    {
        [DataMember(EmitDefaultValue = false)]
        public int LeaguePosition { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int StadiumSize { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int PlayersCount { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int Wins { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int Losses { get; set; }
        /// <summary>
        /// BestVictory and WorstDefeat are carried as strings, not as structured match data.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string BestVictory { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string WorstDefeat { get; set; }
    }
}
