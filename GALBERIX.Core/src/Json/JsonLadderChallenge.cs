/*
 * Describes one ladder challenge. It gives the opposing team's ID, name, logo, trikot, system,
 * tactic and points, followed by the outcome: the report, the match count, the points won or lost
 * and both strengths. Every member omits its default value when serialized.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json
{
    [DataContract]
    public class JsonLadderChallenge : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)] public Guid ChallengeTeamID { get; set; }

        [DataMember(EmitDefaultValue = false)] public string ChallengeTeamName { get; set; }

        [DataMember(EmitDefaultValue = false)] public string ChallengeTeamLogo { get; set; }

        [DataMember(EmitDefaultValue = false)] public string ChallengeTeamTrikot { get; set; }

        /// <summary>
        /// System and tactic are Guids here, not names, and Guid.Empty is left out.
        /// </summary>
        [DataMember(EmitDefaultValue = false)] public Guid ChallengeTeamSystem { get; set; }

        [DataMember(EmitDefaultValue = false)] public Guid ChallengeTeamTactic { get; set; }

        [DataMember(EmitDefaultValue = false)] public int ChallengeTeamPoints { get; set; }

        [DataMember(EmitDefaultValue = false)] public bool ChallengeHim { get; set; }

        [DataMember(EmitDefaultValue = false)] public string Report { get; set; }

        [DataMember(EmitDefaultValue = false)] public int LadderMatches { get; set; }


        /// <summary>
        /// A false IsVictory is not emitted, so a loss shows up only as a missing field, which the
        /// receiver reads as false by default.
        /// </summary>
        [DataMember(EmitDefaultValue = false)] public bool IsVictory { get; set; }
        [DataMember(EmitDefaultValue = false)] public int WinPoints { get; set; }
        [DataMember(EmitDefaultValue = false)] public int LossPoints { get; set; }
        /// <summary>
        /// Strengths are decimals, and an exact 0 is omitted like any other default.
        /// </summary>
        [DataMember(EmitDefaultValue = false)] public decimal MyStrength { get; set; }
        [DataMember(EmitDefaultValue = false)] public decimal OpponentsStrength { get; set; }
    }
}
