/*
 * Holds shell-wide UI state: the title, a loading-screen flag that starts visible, and the context
 * menu and help section for the current screen. Screens register menu items and images ahead of
 * time through AddContextMenuItem and SetContextMenuImage, keyed by screen and tab. Each Navigated
 * event from the navigation service looks up the tab-specific entry, falls back to the screen-wide
 * entry, and publishes the result through ContextMenuItems and ContextMenuImage. It also sets a
 * help section picked from a fixed screen-and-tab table.
 */
namespace GALBERIX.Core
{
    using System.Collections.Generic;
    using System.Windows.Input;

    public class ShellViewModel : NotifyObject
    {
        /// <summary>
        /// Null when neither the tab nor the screen has registered items; otherwise it is the
        /// dictionary's own list, not a copy.
        /// </summary>
        public List<ContextMenuItem> ContextMenuItems
        {
            get => _contextMenuItems;
            private set => Set(ref _contextMenuItems, value);
        }

        /// <summary>
        /// Empty string, not null, when no image is registered for the tab or the screen.
        /// </summary>
        public string ContextMenuImage
        {
            get => _contextMenuImage;
            private set => Set(ref _contextMenuImage, value);
        }

        public string Title
        {
            get => _title;
            set => Set(ref _title, value);
        }

        public bool IsLoadingScreenVisisble { get => _isLoadingScreenVisisble; set => Set(ref _isLoadingScreenVisisble, value); }

        /// <summary>
        /// Recomputed on every navigation by GetHelpSectionByScreen.
        /// </summary>
        public HelpSection HelpSection { get; set; }

        #region CTR

        /// <summary>
        /// Subscribes to navigation at once, so registrations made before the first Navigated event
        /// take effect on that event.
        /// </summary>
        public ShellViewModel(INavigationService navigationService)
        {
            _contextMenu = new Dictionary<string, List<ContextMenuItem>>();
            _contextImages = new Dictionary<string, string>();
            _navigationService = navigationService;
            _navigationService.Navigated += OnNavigated;
        }

        #endregion

        private List<ContextMenuItem> _contextMenuItems;

        private string _contextMenuImage;

        private string _title;
        private bool _isLoadingScreenVisisble = true;

        /// <summary>
        /// Keyed by GetKey output: the screen name alone for screen-wide entries, or screen and tab
        /// joined by a dot.
        /// </summary>
        private readonly Dictionary<string, List<ContextMenuItem>> _contextMenu;

        private readonly Dictionary<string, string> _contextImages;
        private readonly INavigationService _navigationService;

        /// <summary>
        /// Images and items are resolved separately, each preferring the tab key and falling back
        /// to the screen-wide key. The fallback is all-or-nothing: a tab with its own list shows
        /// only that list, without the screen-wide items. Example: navigating to Settings tab 2
        /// when only the screen-wide admin items exist finds no "Settings.2" entry and shows the
        /// "Settings" list.
        /// </summary>
        private void OnNavigated(object sender, NavigationEventArgs e)
        {
            var key = GetKey(e.Screen, e.TabIndex);
            var commonKey = GetKey(e.Screen, -1);

            if (!_contextImages.TryGetValue(key, out var contextMenuImage) && !_contextImages.TryGetValue(commonKey, out contextMenuImage))
            {
                contextMenuImage = string.Empty;
            }

            ContextMenuImage = contextMenuImage;

            if (!_contextMenu.TryGetValue(key, out var contextMenuItems) && !_contextMenu.TryGetValue(commonKey, out contextMenuItems))
            {
                contextMenuItems = null;
            }

            ContextMenuItems = contextMenuItems;

            HelpSection = GetHelpSectionByScreen(e.Screen, e.TabIndex);
        }

        /// <summary>
        /// A negative tab index means screen-wide. Example: (Squad, 2) gives "Squad.2" and
        /// (Settings, -1) gives "Settings". For a negative index the tab key and the screen key are
        /// the same string.
        /// </summary>
        private string GetKey(ScreenIdentifier screen, int tabIndex)
        {
            if (tabIndex < 0)
            {
                return screen.ToString();
            }

            return $"{screen}.{tabIndex}";
        }

        /// <summary>
        /// Appends to the list for the key, creating the list on first use. There is no duplicate
        /// check, so the same title added twice shows twice, in call order. The dictionary is read
        /// only in OnNavigated.
        /// </summary>
        public void AddContextMenuItem(ScreenIdentifier screen, int tabIndex, string title, ICommand command, object commandParameter = null, string tutorialControlId = null)
        {
            var key = GetKey(screen, tabIndex);
            if (!_contextMenu.ContainsKey(key))
            {
                _contextMenu.Add(key, new List<ContextMenuItem>());
            }

            _contextMenu[key].Add(new ContextMenuItem { Title = title, Command = command, CommandParameter = commandParameter, TutorialControlId = tutorialControlId });
        }

        /// <summary>
        /// Overwrites any earlier image for the same key, so the last call wins.
        /// </summary>
        public void SetContextMenuImage(ScreenIdentifier screen, int tabIndex, string image)
        {
            var key = GetKey(screen, tabIndex);
            _contextImages[key] = image;
        }

        /// <summary>
        /// Maps a screen and tab to a help topic. On tab-based screens any index not listed,
        /// including 0 and negative values, falls to the default topic; for example, Club tab 5
        /// gives Club_Overview. Finances works the other way round: only index 0 gives
        /// Finances_History, and every other index, -1 included, gives Finances_Matchday. Screens
        /// not listed give Contents.
        /// </summary>
        private HelpSection GetHelpSectionByScreen(ScreenIdentifier identifier, int index)
        {
            switch (identifier)
            {
                case ScreenIdentifier.Shop:
                    return HelpSection.Shop_Overview;

                case ScreenIdentifier.Club:
                    switch (index)
                    {
                        case 1:
                            return HelpSection.Club_Sponsors;

                        case 2:
                            return HelpSection.Club_Inbox;

                        case 3:
                            return HelpSection.Club_Accomplishments;

                        default:
                            return HelpSection.Club_Overview;
                    }

                case ScreenIdentifier.Finances:
                    return index == 0 ? HelpSection.Finances_History : HelpSection.Finances_Matchday;

                case ScreenIdentifier.Stadium:
                    return HelpSection.Stadium_Overview;

                case ScreenIdentifier.Equipment:
                    return HelpSection.Equipment_ShirtsEmblems;

                case ScreenIdentifier.Squad:
                    switch (index)
                    {
                        case 1:
                            return HelpSection.Squad_Details;

                        case 2:
                            return HelpSection.Squad_Upgrade;

                        case 3:
                            return HelpSection.Squad_SellPlayers;

                        default:
                            return HelpSection.Squad_Overview;
                    }

                case ScreenIdentifier.Lineup:
                    return HelpSection.Lineup_Overview;

                case ScreenIdentifier.Lineup_Formation:
                    return HelpSection.Lineup_Lineup;

                case ScreenIdentifier.Training:
                    switch (index)
                    {
                        case 1:
                            return HelpSection.Training_Tactics;

                        case 2:
                            return HelpSection.Training_TrainingCamp;

                        case 3:
                            return HelpSection.Training_IndividualTraining;

                        default:
                            return HelpSection.Training_TeamTraining;
                    }

                case ScreenIdentifier.Scouting:
                    // Only tab 1 selects youth players; any other index gives the overview.
                    return index == 1 ? HelpSection.Scouting_YouthPlayer : HelpSection.Scouting_Overview;

                case ScreenIdentifier.Transfermarket:
                    switch (index)
                    {
                        case 1:
                            return HelpSection.TransferMarket_QuickSearch;

                        case 2:
                            return HelpSection.TransferMarket_BidForPlayers;

                        case 3:
                            return HelpSection.TransferMarket_MyAuctions;

                        default:
                            return HelpSection.TransferMarket_SearchResult;
                    }

                case ScreenIdentifier.League:
                    switch (index)
                    {
                        case 1:
                            return HelpSection.League_Matchday;

                        case 2:
                            return HelpSection.League_FixtureList;

                        case 3:
                            return HelpSection.League_GoalscorersList;

                        default:
                            return HelpSection.League_Overview;
                    }

                case ScreenIdentifier.GTLadder:
                    return HelpSection.GTLadder_Table;

                case ScreenIdentifier.Friends:
                    switch (index)
                    {
                        case 1:
                            return HelpSection.Friends_Challenges;

                        case 2:
                            return HelpSection.Friends_QuickSearch;

                        default:
                            return HelpSection.Friends_Friends;
                    }

                case ScreenIdentifier.Live:
                    return HelpSection.Live_Live;

                case ScreenIdentifier.Settings:
                    return HelpSection.Settings_Settings;

                default:
                    return HelpSection.Contents;
            }
        }
    }
}
