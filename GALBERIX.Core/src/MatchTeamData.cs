/*
 * Team side of a match: its strength, name and lineup; a zero strength or a null name or lineup is
 * omitted when it is serialized.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [DataContract]
    [Serializable]
    public class MatchTeamData
    {
        [DataMember(EmitDefaultValue = false)]
        public decimal Strength { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string TeamName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public TeamLineup Lineup { get; set; }
    }
}
