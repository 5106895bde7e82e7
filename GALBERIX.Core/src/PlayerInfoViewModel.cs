/*
 * Abstract base for screens about one selected player. Subclasses supply InfoName, Update builds
 * the title from it and the player's name, and SelectedPlayerId gives Guid.Empty when no player is
 * selected.
 */
using System;
using System.Threading.Tasks;

namespace GALBERIX.Core
{
    public abstract class PlayerInfoViewModel : BaseViewModel
    {
        private PlayerData _selectedPlayer;

        protected abstract string InfoName { get; }

        public PlayerData SelectedPlayer
        {
            get => _selectedPlayer;
            set => Set(ref _selectedPlayer, value);
        }

        protected Guid SelectedPlayerId => SelectedPlayer?.ID ?? Guid.Empty;

        public override Task Update()
        {
            Title = InfoName + ' ' + SelectedPlayer?.Name;
            return base.Update();
        }
    }
}
