/*
 * Carries one match for serialization as a data contract: both teams' IDs, tactics, push flags,
 * scores, strengths, names, logos and kit strings. It also turns each stored logo key into a PNG
 * file name for normal or small display. Only members marked DataMember are serialized, so the
 * four image-name properties are computed locally from HomeTeamLogo and AwayTeamLogo and are never
 * sent.
 */
using System;
using System.Runtime.Serialization;
using GALBERIX.Core.Json.Member;

namespace GALBERIX.Core.Json.Member
{
    [DataContract]
    public class JsonExtendedMatch : ServiceObject
    {
        /// <summary>
        /// Substituted by GetTeamLogoImageName when a team has no logo key; as a const it is not
        /// part of the serialized contract.
        /// </summary>
        private const string DefaultLogo = "wappen01";

        /// <summary>
        /// With EmitDefaultValue false, a Guid.Empty ID, false flags and zero ints are left out of
        /// the output and read back as those defaults, so an unset value and a real zero look the
        /// same to a receiver.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Guid ID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Guid MatchTypeID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Guid HomeTeamID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Guid HomeMatchTacticID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool HomePushEnabled { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Guid AwayTeamID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Guid AwayMatchTacticID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool AwayPushEnabled { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public String Date { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int Matchday { get; set; }

        /// <summary>
        /// Nullable, so a score of 0 is still written and only an unset (null) score is dropped; a
        /// 0:0 result stays distinguishable from no result.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int? HomeScore { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? AwayScore { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? HomeStrength { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int? AwayStrength { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public String HomeTeamName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public String AwayTeamName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public String HomeTeamLogo { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public String AwayTeamLogo { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool HomeTeamIsPremium { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool AwayTeamIsPremium { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Guid MatchFormationID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public String HomeTeamTrikot { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public String AwayTeamTrikot { get; set; }

        public string HomeTeamLogoImageName => GetTeamLogoImageName(HomeTeamLogo, false);

        public string AwayTeamLogoImageName => GetTeamLogoImageName(AwayTeamLogo, false);

        public string HomeTeamLogoSmallImageName => GetTeamLogoImageName(HomeTeamLogo, true);

        public string AwayTeamLogoSmallImageName => GetTeamLogoImageName(AwayTeamLogo, true);


        private string GetTeamLogoImageName(string logo, bool small)
        {
            if (string.IsNullOrEmpty(logo))
                logo = DefaultLogo;
            // Example: logo "abc" with small true gives "abc_small.png", while a null or empty
            // logo with small false gives "wappen01_normal.png"; a whitespace-only logo is not
            // replaced.
            return logo + (small ? "_small" : "_normal") + ".png";
        }
    }
}
