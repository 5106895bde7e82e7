/*
 * Returns the scouted players with the costs of a normal scouting, a premium scouting and a
 * speedup, and the next date for each kind. The two dates arrive as strings; ParseToDate can read
 * them and gives DateTime.MinValue for a missing one.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class ScoutingResponse : ResponseObject
    {
        [DataMember(EmitDefaultValue = false)]
        public List<SquadPlayerData> Players { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int ScoutingCost { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int PremiumScoutingCost { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int SpeedupCost { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string NextScoutingDate { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string NextPremiumScoutingDate { get; set; }
    }
}
