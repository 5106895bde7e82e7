/*
 * Describes one cup match pairing: the cup, home and away team each with country, name, logo and
 * kit, the date and matchday, scores, extra-time and penalty flags, and a pair number.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json.Member
{
    [DataContract]
    public class JsonCupMatch : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid CupID { get; set; }

        // Home
        [DataMember(EmitDefaultValue = false)]
        public Guid HomeTeamID { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public Guid HomeCountryID { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string HomeTeamName { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string HomeTeamLogo { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string HomeTeamTrikot { get; set; }


        // Away
        [DataMember(EmitDefaultValue = false)]
        public Guid AwayTeamID { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public Guid AwayCountryID { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string AwayTeamName { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string AwayTeamLogo { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string AwayTeamTrikot { get; set; }


        /// <summary>
        /// MatchDate is kept as a string, while a MatchDay of 0 is omitted.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string MatchDate { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int MatchDay { get; set; }
        
        /// <summary>
        /// Scores are nullable, so null is omitted. A score of 0 is a non-default int? value and is
        /// still written, so a 0-0 result survives serialization.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int? HomeScore { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int? AwayScore { get; set; }

        /// <summary>
        /// These are two separate flags, and the contract lets both be true or both be false. A
        /// false flag is not written.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool HasWinAtExtraTime { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool HasWinAtPenalty { get; set; }

        /// <summary>
        /// A Pair of 0 is omitted and reads back as 0.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int Pair { get; set; }
    }
}
