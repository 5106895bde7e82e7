/*
 * Shows one scouted player's details and lets the user recruit them. Player is set from outside;
 * Update then derives the title and skill list from it. Recruit calls the scouting service,
 * navigates back on success, and records any exception to analytics instead of letting it
 * propagate.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GALBERIX.Core
{
    public class ScoutingDetailsViewModel : BaseViewModel
    {
        public SquadPlayerData Player
        {
            get
            {
                return _player;
            }
            set
            {
                Set(ref _player, value);
            }
        }

        public List<SkillProgressData> Skills
        {
            get
            {
                return _skills;
            }
            set
            {
                Set(ref _skills, value);
            }
        }

        public AsyncCommand RecruitCommand { get; }

        private readonly IScoutingService _scoutingService;

        private SquadPlayerData _player;

        private List<SkillProgressData> _skills;

        public ScoutingDetailsViewModel(IScoutingService scoutingService)
        {
            _scoutingService = scoutingService;
            RecruitCommand = new AsyncCommand(Recruit);
        }

        /// <summary>
        /// If Player is not set yet, the title and skills are left as they were and only the base
        /// update runs.
        /// </summary>
        public override Task Update()
        {
            if (Player != null)
            {
                Title = Player.Name;
                Skills = Player.GetSkillDetails();
            }
            return base.Update();
        }

        /// <summary>
        /// Busy is cleared in finally on every path. A non-OK response leaves the user on this
        /// screen without a message.
        /// </summary>
        private async Task Recruit()
        {
            IsBusy = true;
            try
            {
                var response = await _scoutingService.Recruit(Player.ID);
                if (response.Status == ResponseStatus.OK)
                {
                    IsBusy = false;
                    NavigationService.NavigateBack();
                }
            }
            catch (Exception ex)
            {
                AppAnalytics.Instance.TrackError(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
