/*
 * Carries a team's player data: its players and scouted players, training dates, match tactics,
 * team training and individual trainings, along with the ForceCache and Remove flags. Each
 * TrainingDates entry gives the primary and secondary training for one day. Members at their
 * default values are left out of the output.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using GALBERIX.Core.Json.Member;

namespace GALBERIX.Core.Json
{
    [DataContract]
    public class JsonPlayer : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid TeamID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool ForceCache { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<JsonExtendedPlayer> Players { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<JsonExtendedPlayer> ScoutedPlayers { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<TrainingDates> TrainingDates { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<JsonTeam_MatchTactic> MatchTactics { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public JsonTeamTraining TeamTraining { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<JsonPlayerIndividualTraining> IndividualTrainings { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool Remove { get; set; }
    }

    /// <summary>
    /// The nullable ints let a day have no training. Null is omitted, but 0 is not the default of
    /// int?, so a training of 0 is still emitted.
    /// </summary>
    [DataContract]
    public class TrainingDates
    {
        /// <summary>
        /// Day is a plain int, so Day 0 is omitted and read back as 0.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int Day { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? PrimaryTraining { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? SecondaryTraining { get; set; }
    }
}
