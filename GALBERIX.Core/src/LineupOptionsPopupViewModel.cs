/*
 * Popup state for lineup options: a player list plus the players chosen as captain and for
 * corners, penalties and free kicks.
 */
using System.Collections.Generic;

namespace GALBERIX.Core
{
    public class LineupOptionsPopupViewModel : BasePopupViewModel
    {
        public List<ComboBoxItem> Players { get; set; }

        public LineupPlayerData Captain { get; set; }

        public LineupPlayerData Corner { get; set; }

        public LineupPlayerData Penalty { get; set; }

        public LineupPlayerData Freekick { get; set; }

        public LineupOptionsPopupViewModel()
        {
            Background = PopupBackground.Green;
            Title = "Options".Translate();
        }
    }
}
