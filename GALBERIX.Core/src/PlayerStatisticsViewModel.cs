/*
 * Builds two flat row lists for the selected player's statistics. One covers matches with red and
 * yellow cards, and the other covers goals with hat tricks. Update runs the base update first and
 * then requests statistics for SelectedPlayerId. Each statistic becomes a fixed-shape section
 * through AddSection, using the three column labels translated once in the constructor.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GALBERIX.Core
{
    public class PlayerStatisticsViewModel : PlayerInfoViewModel
    {
        private List<StatisticsItem> _matchesList;
        private List<StatisticsItem> _goalsList;

        protected override string InfoName => "Statistics".Translate();

        public List<StatisticsItem> MatchesList { get => _matchesList; set => Set(ref _matchesList, value); }
        public List<StatisticsItem> GoalsList { get => _goalsList; set => Set(ref _goalsList, value); }

        private readonly ISquadService _squadService;
        private readonly string _currentSeason;
        private readonly string _forThisClub;
        private readonly string _total;

        public PlayerStatisticsViewModel(ISquadService squadService)
        {
            _squadService = squadService;
            _currentSeason = "Current season".Translate();
            _forThisClub = "For this club".Translate();
            _total = "Overall".Translate();
        }

        public async override Task Update()
        {
            await base.Update();

            PlayerStatisticsResponse response = await _squadService.GetPlayerStatistics(SelectedPlayerId);

            // On a null or non-OK response the method returns without assigning, so both lists
            // keep their previous contents, which are null on the first load.
            if (response == null || response.Status != ResponseStatus.OK) return;

            var matches = new List<StatisticsItem>();
            AddSection(matches, "live_ball", "Matches".Translate(),
                response.MatchesThisSeason, response.MatchesTotalThisTeam, response.MatchesTotal);
            AddSection(matches, "live_redcard", "Red cards".Translate(),
                response.RedCardsThisSeason, response.RedCardsTotalThisTeam, response.RedCardsTotal);
            AddSection(matches, "live_yellowcard", "Yellow cards".Translate(),
                response.YellowCardsThisSeason, response.YellowCardsTotalThisTeam, response.YellowCardsTotal);

            var goals = new List<StatisticsItem>();
            AddSection(goals, "live_ball", "Goals".Translate(),
                response.GoalsScoredThisSeason, response.GoalsScoredTotalThisTeam, response.GoalsScoredTotal);
            AddSection(goals, "live_ball", "Hat tricks".Translate(),
                response.HattricksThisSeason, response.HattricksTotalThisTeam, response.HattricksTotal);

            // Both lists are built locally and assigned once, so bound views receive complete
            // lists.
            MatchesList = matches;
            GoalsList = goals;
        }

        /// <summary>
        /// Appends seven rows per statistic: a header carrying the name, the image, -1 and false,
        /// then a blank row, three labelled values, and two blank rows. For example, matches of 12,
        /// 40 and 95 give header, blank, "Current season" 12, "For this club" 40, "Overall" 95,
        /// blank, blank.
        /// </summary>
        private void AddSection(List<StatisticsItem> list, string image, string name, int season, int club, int total)
        {
            list.Add(new StatisticsItem(name, -1, false, image));
            list.Add(new StatisticsItem());

            list.Add(new StatisticsItem(_currentSeason, season));
            list.Add(new StatisticsItem(_forThisClub, club));
            list.Add(new StatisticsItem(_total, total));

            list.Add(new StatisticsItem());
            list.Add(new StatisticsItem());
        }
    }
}
