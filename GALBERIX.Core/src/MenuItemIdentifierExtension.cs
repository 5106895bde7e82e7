/*
 * Translates in both directions between the screens the app can show and the main menu's items,
 * each direction through one switch statement. GetMenuItemIdentifier folds every screen of a group
 * onto one item, and GetScreenIdentifier gives that item's entry screen. Composed, they lead to
 * the group's first screen: Squad_Statistics gives Player, and Player gives Squad. Each item that
 * GetScreenIdentifier names comes back to itself through GetMenuItemIdentifier, so a case added to
 * one switch needs its partner in the other.
 */
namespace GALBERIX.Core
{
    /// <summary>
    /// Pairs the main menu's items with the screens they open; a screen reached from another one
    /// (details, statistics, tabs) belongs to the item of that screen.
    /// </summary>
    public static class MenuItemIdentifierExtension
    {
        /// <summary>
        /// Several screens can share one item, so the result no longer tells which screen of the
        /// group was open; only the group's entry screen can be found again, through
        /// GetScreenIdentifier.
        /// </summary>
        public static MenuItemIdentifier GetMenuItemIdentifier(this ScreenIdentifier screen)
        {
            switch (screen)
            {
                case ScreenIdentifier.Shop: return MenuItemIdentifier.Shop;
                case ScreenIdentifier.Videos: return MenuItemIdentifier.Videos;
                // Club, its mail details, sponsors, inbox and accomplishments all fall through to
                // the Team item, whose entry screen is Club.
                case ScreenIdentifier.Club:
                case ScreenIdentifier.Club_MailDetails:
                case ScreenIdentifier.Sponsors:
                case ScreenIdentifier.Inbox:
                case ScreenIdentifier.Accomplishments: return MenuItemIdentifier.Team;
                case ScreenIdentifier.Squad:
                case ScreenIdentifier.Squad_Statistics:
                case ScreenIdentifier.Squad_TrainingProgress: return MenuItemIdentifier.Player;
                case ScreenIdentifier.Lineup:
                case ScreenIdentifier.Lineup_Formation: return MenuItemIdentifier.Formation;
                case ScreenIdentifier.Transfermarket:
                case ScreenIdentifier.Transfermarket_Auction: return MenuItemIdentifier.Transfermarket;
                case ScreenIdentifier.League: return MenuItemIdentifier.League;
                case ScreenIdentifier.Finances: return MenuItemIdentifier.Finance;
                case ScreenIdentifier.Stadium:
                case ScreenIdentifier.Stadium_Statistics: return MenuItemIdentifier.Stadium;
                case ScreenIdentifier.Live: return MenuItemIdentifier.Live;
                case ScreenIdentifier.Friends:
                case ScreenIdentifier.Friends_Invite:
                case ScreenIdentifier.Friends_Flags: return MenuItemIdentifier.Friends;
                case ScreenIdentifier.Support: return MenuItemIdentifier.Support;
                case ScreenIdentifier.Settings: return MenuItemIdentifier.Settings;
                case ScreenIdentifier.Training: return MenuItemIdentifier.Training;
                case ScreenIdentifier.Scouting:
                // Both scouting screens belong to the Youth item, although the names differ.
                case ScreenIdentifier.Scouting_Details: return MenuItemIdentifier.Youth;
                case ScreenIdentifier.GTLadder: return MenuItemIdentifier.Ladder;
                case ScreenIdentifier.Equipment: return MenuItemIdentifier.Equipment;
                // None and any screen without a case give MenuItemIdentifier.None rather than
                // throwing, so callers must handle a screen that has no item.
                default: return MenuItemIdentifier.None;
            }
        }

        /// <summary>
        /// Gives the single screen that opens first for an item. Where the names differ the pairing
        /// is spelled out here: Team opens Club, Player opens Squad and Youth opens Scouting.
        /// </summary>
        public static ScreenIdentifier GetScreenIdentifier(this MenuItemIdentifier menuItem)
        {
            switch (menuItem)
            {
                case MenuItemIdentifier.Shop: return ScreenIdentifier.Shop;
                case MenuItemIdentifier.Videos: return ScreenIdentifier.Videos;
                case MenuItemIdentifier.Team: return ScreenIdentifier.Club;
                case MenuItemIdentifier.Player: return ScreenIdentifier.Squad;
                case MenuItemIdentifier.Formation: return ScreenIdentifier.Lineup;
                case MenuItemIdentifier.Transfermarket: return ScreenIdentifier.Transfermarket;
                case MenuItemIdentifier.League: return ScreenIdentifier.League;
                case MenuItemIdentifier.Finance: return ScreenIdentifier.Finances;
                case MenuItemIdentifier.Stadium: return ScreenIdentifier.Stadium;
                case MenuItemIdentifier.Live: return ScreenIdentifier.Live;
                case MenuItemIdentifier.Friends: return ScreenIdentifier.Friends;
                case MenuItemIdentifier.Support: return ScreenIdentifier.Support;
                case MenuItemIdentifier.Settings: return ScreenIdentifier.Settings;
                case MenuItemIdentifier.Training: return ScreenIdentifier.Training;
                case MenuItemIdentifier.Youth: return ScreenIdentifier.Scouting;
                case MenuItemIdentifier.Ladder: return ScreenIdentifier.GTLadder;
                case MenuItemIdentifier.Equipment: return ScreenIdentifier.Equipment;
                // None and any item without a case give ScreenIdentifier.None, so the caller must
                // handle an item that has no screen here.
                default: return ScreenIdentifier.None;
            }
        }
    }
}
