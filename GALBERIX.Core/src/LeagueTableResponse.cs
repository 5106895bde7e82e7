/*
 * A league table response: the team rows plus the integers Mount and Dismount, each omitted from
 * serialized data while at its default.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class LeagueTableResponse : ResponseObject
    {
        [DataMember(EmitDefaultValue = false)]
        public List<LeagueTeamData> Teams { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int Mount { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int Dismount { get; set; }
    }
}
