/*
 * Describes one league for a team in a season: its name, its Mount, Dismount and Order numbers,
 * its table entries, its matches and its goal getters. Every member is dropped from the output
 * when it holds its default value.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using GALBERIX.Core.Json.Member;

namespace GALBERIX.Core.Json
{
    [DataContract]
    public class JsonLeague : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)] public Guid ID { get; set; }

        [DataMember(EmitDefaultValue = false)] public Guid TeamID { get; set; }

        [DataMember(EmitDefaultValue = false)] public Guid SeasonID { get; set; }

        [DataMember(EmitDefaultValue = false)] public string LeagueName { get; set; }

        /// <summary>
        /// Mount and Dismount are plain ints. When they are 0 they are omitted, so the receiver
        /// cannot tell 0 apart from a missing value.
        /// </summary>
        [DataMember(EmitDefaultValue = false)] public int Mount { get; set; }

        [DataMember(EmitDefaultValue = false)] public int Dismount { get; set; }

        [DataMember(EmitDefaultValue = false)] public int Order { get; set; }

        /// <summary>
        /// The three lists use the extended member types, and a null list is dropped rather than
        /// sent as an empty one.
        /// </summary>
        [DataMember(EmitDefaultValue = false)] public List<JsonExtendedTeam_League> Team_Leagues { get; set; }

        [DataMember(EmitDefaultValue = false)] public List<JsonExtendedMatch> Matches { get; set; }

        [DataMember(EmitDefaultValue = false)] public List<JsonExtendedGoalGetter> GoalGetters { get; set; }
    }
}
