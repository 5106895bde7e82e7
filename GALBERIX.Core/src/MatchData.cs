/*
 * A match as the new backend sends it. A score below zero means the match has not been played.
 * MyTeam says which side is the user's: 1 home, 2 away, 0 neither.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class MatchData : BaseMatchData
    {
        [DataMember(EmitDefaultValue = false)]
        public int HomeScore { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int AwayScore { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string HomeCountry { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string AwayCountry { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public decimal HomeStrength { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public decimal AwayStrength { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string HomeTrikot { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string AwayTrikot { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool IsFriendly { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public Guid OpponentTeamId { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public bool HasLineup { get; set; }

        public bool HasScore => HomeScore >= 0 && AwayScore >= 0;

        public string GetMatchScore()
        {
            return HasScore ? $"{HomeScore} : {AwayScore}" : "- : -";
        }

        /// <summary>
        /// The user's own matches stand out.
        /// </summary>
        public TableCellColor GetTeamColor()
        {
            return MyTeam == 1 || MyTeam == 2 ? TableCellColor.Highlight : TableCellColor.Default;
        }

        /// <summary>
        /// A played match of the user's: positive for a win, negative for a loss, default for a draw
        /// or a match still to come.
        /// </summary>
        public TableCellColor GetFixtureColor()
        {
            if ((MyTeam != 1 && MyTeam != 2) || !HasScore)
                return TableCellColor.Default;

            int own = MyTeam == 1 ? HomeScore : AwayScore;
            int other = MyTeam == 1 ? AwayScore : HomeScore;
            if (own > other)
                return TableCellColor.Positive;
            if (own < other)
                return TableCellColor.Negative;
            return TableCellColor.Default;
        }
    }
}
