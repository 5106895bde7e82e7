/*
 * Answer for the club screen. It holds the club's ExtendedTeamData, its news, the current Season
 * and Matchday, the cost of renaming the team, and the last and next MatchData. SeasonStartDate
 * arrives as a string, not as a DateTime, and any member left at its default is omitted.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class ExtendedTeamDataResponse : ResponseObject
    {
        [DataMember(EmitDefaultValue = false)]
        public ExtendedTeamData TeamData { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<ClubNews> News { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int Season { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int Matchday { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string SeasonStartDate { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int RenameTeamCost { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public MatchData LastMatch { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public MatchData NextMatch { get; set; }
    }
}
