/*
 * Loads the line-ups of the coming matches, gives each the shared ShowLineupCommand, and opens the
 * chosen one on the formation screen. ShowLineup sets MatchId and IsFriendly on the resolved
 * LineupFormationViewModel before navigating, because that view model's Update and Save read them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace GALBERIX.Core
{
    /// <summary>
    /// The Lineup screen: the lineups of the coming matches with their status; one opens in Lineup_Formation.
    /// </summary>
    public class LineupInfoViewModel : BaseViewModel
    {
        private readonly ILineupService _lineupService;
        private List<NewLineupStatusData> _lineups;

        public List<NewLineupStatusData> Lineups
        {
            get => _lineups;
            set => Set(ref _lineups, value);
        }

        /// <summary>
        /// Given to each lineup; its parameter is the match id.
        /// </summary>
        public ICommand ShowLineupCommand { get; }

        /// <summary>
        /// Shows the warning of a lineup (its own ShowWarningCommand).
        /// </summary>
        public ICommand ShowWarningCommand { get; }

        public LineupInfoViewModel(ILineupService lineupService)
        {
            _lineupService = lineupService;
            ShowLineupCommand = new Command<Guid>(ShowLineup);
            // Hands on to the lineup's own warning command; a null parameter does nothing.
            ShowWarningCommand = new Command<NewLineupStatusData>(x => x?.ShowWarningCommand.Execute(null));
        }

        public override async Task Update()
        {
            Title = "Lineup".Translate();
            IsBusy = true;

            var response = await _lineupService.GetLineups();
            // On a failed or missing response the previous list stays as it was.
            if (response?.Status == ResponseStatus.OK)
            {
                var lineups = response.Lineups ?? new List<NewLineupStatusData>();
                foreach (var lineup in lineups)
                {
                    // Each lineup carries the shared command, so its row sends its match id back
                    // to ShowLineup.
                    lineup.ShowLineupCommand = ShowLineupCommand;
                }
                // Sorted by DateValue ascending, so the earliest match comes first.
                Lineups = lineups.OrderBy(x => x.DateValue).ToList();
            }

            IsBusy = false;
        }

        private void ShowLineup(Guid matchId)
        {
            // Looks the id up in the current list; with no list or an unknown id, nothing happens.
            var lineup = Lineups?.FirstOrDefault(x => x.Id == matchId);
            if (lineup == null)
            {
                return;
            }

            var viewModel = ComponentFactory.Resolve<LineupFormationViewModel>();
            viewModel.MatchId = lineup.Id;
            // Any match that is not a league match is treated as a friendly.
            viewModel.IsFriendly = !lineup.IsLeagueMatch;
            NavigationService.NavigateTo(ScreenIdentifier.Lineup_Formation);
        }
    }
}
