using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    /// <summary>
    /// A lineup: the system, the tactic, the player on each field of the system and the set-piece takers.
    /// </summary>
    [Serializable]
    [DataContract]
    public class MatchFormationData
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid SystemId { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Guid TacticId { get; set; }

        /// <summary>
        /// The player id on each placed field, by the field's id (MatchSystemFieldData.Id).
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Dictionary<Guid, Guid> Positions { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Guid CaptainId { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Guid CornerId { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Guid PenaltyId { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Guid FreekickId { get; set; }
    }
}
