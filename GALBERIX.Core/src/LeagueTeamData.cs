/*
 * A team's row of the league table. Each figure comes split into home and away matches, so the
 * same data gives the whole, the home and the away table.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class LeagueTeamData
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid Id { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Name { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Logo { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Country { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public decimal Strength { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool IsMine { get; set; }
        /// <summary>
        /// Each figure starts as an instance so a newly built row can be read at once; the derived
        /// members below dereference these without a null check.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public HomeAwayValue Wins { get; set; } = new HomeAwayValue();
        [DataMember(EmitDefaultValue = false)]
        public HomeAwayValue Draws { get; set; } = new HomeAwayValue();
        [DataMember(EmitDefaultValue = false)]
        public HomeAwayValue Losses { get; set; } = new HomeAwayValue();
        [DataMember(EmitDefaultValue = false)]
        public HomeAwayValue GoalsScored { get; set; } = new HomeAwayValue();
        [DataMember(EmitDefaultValue = false)]
        public HomeAwayValue GoalsReceived { get; set; } = new HomeAwayValue();
        [DataMember(EmitDefaultValue = false)]
        public HomeAwayValue Points { get; set; } = new HomeAwayValue();

        /// <summary>
        /// Matches played are counted as wins plus draws plus losses, each by its Total, e.g. 5 + 2
        /// + 3 = 10.
        /// </summary>
        public int TotalMatches => Wins.Total + Draws.Total + Losses.Total;

        /// <summary>
        /// Read from the Points figure as given, not worked out from wins and draws.
        /// </summary>
        public int TotalPoints => Points.Total;

        /// <summary>
        /// Negative when more goals were received than scored, e.g. 12 - 15 = -3.
        /// </summary>
        public int GoalDifference => GoalsScored.Total - GoalsReceived.Total;

        /// <summary>
        /// These getters pass the home and away flags straight to each figure, so the choice
        /// between the whole, home and away table is made inside HomeAwayValue.
        /// </summary>
        public int GetWins(bool home, bool away) => Wins.Get(home, away);

        public int GetDraws(bool home, bool away) => Draws.Get(home, away);

        public int GetLosses(bool home, bool away) => Losses.Get(home, away);

        public int GetGoalsScored(bool home, bool away) => GoalsScored.Get(home, away);

        public int GetGoalsReceived(bool home, bool away) => GoalsReceived.Get(home, away);

        /// <summary>
        /// Both getters take the same flags, so the difference always belongs to the same table
        /// view, e.g. home only: 8 scored - 3 received = 5.
        /// </summary>
        public int GetGoalDifference(bool home, bool away) => GetGoalsScored(home, away) - GetGoalsReceived(home, away);

        public int GetTotalPoints(bool home, bool away) => Points.Get(home, away);

        /// <summary>
        /// The user's own team stands out.
        /// </summary>
        public TableCellColor GetTeamColor()
        {
            return IsMine ? TableCellColor.Highlight : TableCellColor.Default;
        }
    }
}
