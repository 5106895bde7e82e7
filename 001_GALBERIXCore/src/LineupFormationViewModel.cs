using System;

namespace GALBERIX.Core
{
    /// <summary>
    /// The line-up of one match (Lineup_Formation). Callers name the match before navigating here.
    /// </summary>
    public class LineupFormationViewModel : BaseViewModel
    {
        private Guid _matchId;
        private bool _isFriendly;

        public Guid MatchId { get => _matchId; set => Set(ref _matchId, value); }

        public bool IsFriendly { get => _isFriendly; set => Set(ref _isFriendly, value); }
    }
}
