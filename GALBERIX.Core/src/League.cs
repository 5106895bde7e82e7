/*
 * A team's line of a league table built from the old backend's data (CoreHelperService).
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    /// <summary>
    /// A flat table line whose counts arrive ready-made. With EmitDefaultValue false, any zero
    /// count or position is left out when serialized and reads back as 0.
    /// </summary>
    [Serializable]
    [DataContract]
    public class League
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid TeamID { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string TeamName { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int Position { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int Matches { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int Wins { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int Draws { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int Losses { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int GoalsScored { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int GoalsAgainst { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int Points { get; set; }

        /// <summary>
        /// A stored member like the others, not derived here from GoalsScored and GoalsAgainst, so
        /// it holds whatever value the data carried.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int GoalsDifference { get; set; }
    }
}
