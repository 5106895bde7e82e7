/*
 * Help topics are named Screen_Tab, so each screen's tabs sit together. The values are implicit
 * and counted from None as 0, so inserting a member renumbers every later one.
 */
namespace GALBERIX.Core
{
    /// <summary>
    /// The help topic of a screen or tab, shown by IHelpshiftService.
    /// </summary>
    public enum HelpSection
    {
        /// <summary>
        /// None is 0, the value of any HelpSection left unset.
        /// </summary>
        None,
        /// <summary>
        /// Contents is the only member after None without a screen prefix.
        /// </summary>
        Contents,
        Club_Overview,
        Club_Sponsors,
        Club_Inbox,
        Club_Accomplishments,
        Equipment_ShirtsEmblems,
        Finances_Matchday,
        Finances_History,
        Friends_Friends,
        Friends_Challenges,
        Friends_QuickSearch,
        GTLadder_Table,
        League_Overview,
        League_Matchday,
        League_FixtureList,
        League_GoalscorersList,
        Lineup_Overview,
        Lineup_Lineup,
        Live_Live,
        Scouting_Overview,
        Scouting_YouthPlayer,
        Settings_Settings,
        Shop_Overview,
        Squad_Overview,
        Squad_Details,
        Squad_SellPlayers,
        Squad_Upgrade,
        Stadium_Overview,
        Training_TeamTraining,
        Training_Tactics,
        Training_TrainingCamp,
        Training_IndividualTraining,
        TransferMarket_QuickSearch,
        TransferMarket_SearchResult,
        TransferMarket_BidForPlayers,
        TransferMarket_MyAuctions
    }
}
