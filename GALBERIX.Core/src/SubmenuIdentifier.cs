/*
 * Submenu ids numbered 0 to 8, the type ITutorialController.ActivateSubmenu takes, with None as
 * the default 0.
 */
namespace GALBERIX.Core
{
    public enum SubmenuIdentifier
    {
        None = 0,
        TeamSponsors = 1,
        TransfermarketSearchResult = 2,
        Lineup = 3,
        ScoutedPlayerDetails = 4,
        MainSkillPopup = 5,
        OfficePopup = 6,
        LadderTournament = 7,
        LadderPopup = 8,
    }
}
