/*
 * Response carrying the data for editing a match lineup: the players, the available systems, the
 * tactics, the current formation, a lock flag and the home shirt.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [DataContract]
    [Serializable]
    public class MatchLineupResponse : ResponseObject
    {
        [DataMember(EmitDefaultValue = false)]
        public List<LineupPlayerData> Players { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<MatchSystemData> Systems { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public TacticData[] Tactics { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public MatchFormationData FormationData { get; set; }

        /// <summary>
        /// A false IsLocked is not emitted, so an absent value reads back as false.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool IsLocked { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string HomeShirt { get; set; }

    }
}
