/*
 * The app's activity and its start: it builds the container (every Core service and view-model, the
 * platform services made with this activity as their Context), registers each screen with its view,
 * hosts the pages, popups, main menu, title, resource bar, context menu, help and loading overlay, and
 * opens Login or Club (logged in with the stored credentials). A logout starts it afresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using GALBERIX.Core;
using GALBERIX.Core.ViewModels.ScreenViewModels;
using Xamarin.Facebook;

namespace GALBERIX.Droid
{
    /// <summary>
    /// MainLauncher makes this the activity started from the launcher. Through IShellView,
    /// INavigator and IEntryWatcher, Core services call back into it for pages, menus, progress and
    /// keyboard events.
    /// </summary>
    [Activity(Label = "GALBERIX", MainLauncher = true)]
    public class MainActivity : Activity, IShellView, INavigator, IEntryWatcher
    {
        ICallbackManager _facebookCallbackManager;
        /// <summary>
        /// One view per screen type, created on first visit and kept for the activity's life, so
        /// returning to a screen reuses the same instance and its state.
        /// </summary>
        readonly Dictionary<Type, View> _pages = new Dictionary<Type, View>();
        View _currentPage;
        /// <summary>
        /// Count of open StartProgress calls, so nested loads keep the indicator visible until the
        /// last one stops.
        /// </summary>
        int _progress;
        /// <summary>
        /// While set, only the menu button is ignored; OpenMainMenu called directly still opens the
        /// menu.
        /// </summary>
        bool _locked;

        FrameLayout _pageContainer;
        FrameLayout _notificationLayer;
        View _resourceBar;
        View _mainMenu;
        LinearLayout _mainMenuItems;
        LinearLayout _contextMenu;
        View _loadingOverlay;
        View _loadingIndicator;
        TextView _title;
        TextView _money;
        TextView _stars;
        TextView _medipacks;
        Button _contextMenuButton;
        FrameLayout _chatPanel;
        ChatView _chat;

        ShellViewModel _shell;
        ResourcesViewModel _resources;
        INavigationService _navigation;

        /// <summary>
        /// The callback manager is created on first access and then kept; OnActivityResult forwards
        /// to it.
        /// </summary>
        public ICallbackManager FacebookCallbackManager => _facebookCallbackManager ?? (_facebookCallbackManager = CallbackManagerFactory.Create());

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The layout must be set before the FindViewById calls below, which would otherwise
            // return null.
            SetContentView(Resource.Layout.activity_main);

            _pageContainer = FindViewById<FrameLayout>(Resource.Id.mainPageContainer);
            _notificationLayer = FindViewById<FrameLayout>(Resource.Id.notificationLayer);
            _resourceBar = FindViewById(Resource.Id.resourceBar);
            _mainMenu = FindViewById(Resource.Id.mainMenu);
            _mainMenuItems = FindViewById<LinearLayout>(Resource.Id.mainMenuItems);
            _contextMenu = FindViewById<LinearLayout>(Resource.Id.contextMenu);
            _loadingOverlay = FindViewById(Resource.Id.loadingOverlay);
            _loadingIndicator = FindViewById(Resource.Id.loadingIndicator);
            _title = FindViewById<TextView>(Resource.Id.titleLabel);
            _money = FindViewById<TextView>(Resource.Id.moneyLabel);
            _stars = FindViewById<TextView>(Resource.Id.starsLabel);
            _medipacks = FindViewById<TextView>(Resource.Id.medipacksLabel);
            _contextMenuButton = FindViewById<Button>(Resource.Id.contextMenuButton);
            _chatPanel = FindViewById<FrameLayout>(Resource.Id.chatPanel);

            // The container must be in place before any Resolve below, since every service and
            // view-model comes from it.
            ComponentFactory.SetContainer(CreateContainer());
            TutorialManager.Renew();
            NotificationHelper.Renew();

            _navigation = ComponentFactory.Resolve<INavigationService>();
            // The navigator is set before screens are registered and before Start navigates, so
            // the first NavigateTo reaches this activity.
            _navigation.SetNavigator(this);
            RegisterScreens(_navigation);
            ComponentFactory.Resolve<IShell>().SetCurrentShell(this);
            // RunOnUiThread puts the restart on the UI thread, whatever thread raises LoggedOut.
            ComponentFactory.Resolve<ICredentialService>().LoggedOut += (sender, e) => RunOnUiThread(() =>
            {
                // The next user meets a new start: a new container and screens, then Login.
                StartActivity(new Intent(this, typeof(MainActivity)));
                // Finishing drops this activity, with its page cache and container, instead of
                // leaving it behind the new one.
                Finish();
            });

            _shell = ComponentFactory.Resolve<ShellViewModel>();
            // Any property change on either view-model refreshes the whole shell, not only the
            // changed part.
            _shell.PropertyChanged += (sender, e) => UpdateShell();
            _resources = ComponentFactory.Resolve<ResourcesViewModel>();
            _resources.PropertyChanged += (sender, e) => UpdateShell();

            FindViewById(Resource.Id.menuButton).Click += (sender, e) => ToggleMainMenu();
            // Opens purchasing on the GT stars shop tab, passing the tab as its int value.
            FindViewById(Resource.Id.purchaseButton).Click += (sender, e) => _resources.PurchaseCommand.Execute((int)ShopTab.Gtstars);
            FindViewById(Resource.Id.chatButton).Click += (sender, e) => ToggleChat();
            // Help opens at the section the current screen set on the shell.
            FindViewById(Resource.Id.helpButton).Click += (sender, e) => ComponentFactory.Resolve<IHelpshiftService>().ShowHelp(_shell.HelpSection).FireAndForgetSafeAsync();
            _contextMenuButton.Click += (sender, e) => _contextMenu.Visibility = _contextMenu.Visibility == ViewStates.Visible ? ViewStates.Gone : ViewStates.Visible;
            // Builds the menu and shell once with the initial state; later changes come through
            // the handlers above.
            UpdateMenu();
            UpdateShell();

            // Start is not awaited, so OnCreate returns before the first screen is chosen.
            Start().FireAndForgetSafeAsync();
        }

        async Task Start()
        {
            // A stored login alone is not enough: Login is tried again, and any status other than
            // OK sends the user to the Login screen.
            var loggedIn = await ComponentFactory.Resolve<ICredentialService>().IsLoggedIn();
            if (loggedIn)
            {
                loggedIn = (await ComponentFactory.Resolve<IAuthService>().Login()).Status == ResponseStatus.OK;
            }
            _navigation.NavigateTo(loggedIn ? ScreenIdentifier.Club : ScreenIdentifier.Login);
        }

        #region Container

        IInjectionContainer CreateContainer()
        {
            var container = new SimpleInjectorService();

            // This activity is registered as Context, so every platform service that takes a
            // Context gets this activity.
            container.Register<Context>(this);
            container.Register<MainActivity>(this);
            container.Register<IEntryWatcher>(this);
            container.Register(new ViewManager());

            container.Register<ILocalizationService, LocalizationService>();
            container.Register<IStorageService, StorageService>();
            container.Register<INotificationsService, NotificationsService>();
            container.Register<IDeviceService, DeviceService>();
            container.Register<IPopupService, PopupService>();
            container.Register<ISoundManager, SoundManager>();
            container.Register<IPlatformService, PlatformService>();
            container.Register<IShareService, ShareService>();
            container.Register<IHelpshiftService, HelpshiftService>();
            container.Register<IFacebookService, FacebookService>();
            container.Register<ITutorialController, TutorialController>();
            container.Register<INotificationManager, AndroidNotificationManager>();
            container.Register<ILocalNotificationService, LocalNotificationService>();

            container.Register<IShell, BaseShell>();
            container.Register<INavigationService, NavigationService>();
            container.Register<ICrypterService, CrypterService>();
            container.Register<IPreferencesService, PreferencesService>();
            container.Register<ICredentialService, BaseCredentialService>();
            container.Register<IAuthService, AuthService>();
            container.Register<IRegisterService, RegisterService>();
            container.Register<IResourceService, ResourceService>();
            container.Register<ICommonService, CommonService>();
            container.Register<IChatService, ChatService>();
            container.Register<IFriendsService, FriendsService>();
            container.Register<ILadderService, LadderService>();
            container.Register<ILeagueService, LeagueService>();
            container.Register<ILineupService, LineupService>();
            container.Register<ILiveService, LiveService>();
            container.Register<INewTeamService, NewTeamService>();
            container.Register<IScoutingService, ScoutingService>();
            container.Register<IShopService, ShopService>();
            container.Register<ISponsorService, SponsorService>();
            container.Register<ISquadService, SquadService>();
            container.Register<INewStadiumService, NewStadiumService>();
            container.Register<ITrainingService, TrainingService>();
            container.Register<IUserService, UserService>();
            container.Register<IMyTransfermarketService, MyTransfermarketService>();
            container.Register<ITransfermarketBidService, TransfermarketBidService>();
            container.Register<ITutorialService, TutorialService>();

            // Every view-model the container can make, as a singleton: state passes between screens through them.
            var register = typeof(IInjectionContainer).GetMethods()
                .First(m => m.Name == nameof(IInjectionContainer.Register) && m.GetGenericArguments().Length == 1 && m.GetParameters().Length == 0);
            // Scans the Core assembly, the one holding ShellViewModel, for view-models.
            foreach (var type in typeof(ShellViewModel).Assembly.GetTypes().Where(IsInjectableViewModel))
            {
                // Closes the parameterless generic Register on each type and invokes it with no
                // arguments.
                register.MakeGenericMethod(type).Invoke(container, null);
            }

            // Analytics services are registered with AppAnalytics directly, outside the container.
            AppAnalytics.Instance.Register(new AppCenterAnalyticsService());
            AppAnalytics.Instance.Register(new AppsFlyerAnalyticsService(this));
            return container;
        }

        /// <summary>
        /// Accepts only concrete, non-generic NotifyObject classes whose names end in ViewModel.
        /// They must have exactly one public constructor whose parameters are all interfaces or
        /// non-string classes, so a view-model with two constructors, or one taking an int or a
        /// string, is skipped.
        /// </summary>
        static bool IsInjectableViewModel(Type type)
        {
            if (!type.IsClass || type.IsAbstract || type.IsGenericTypeDefinition || !type.Name.EndsWith("ViewModel") || !typeof(NotifyObject).IsAssignableFrom(type))
            {
                return false;
            }
            var constructors = type.GetConstructors();
            return constructors.Length == 1 && constructors[0].GetParameters().All(p => p.ParameterType.IsInterface || (p.ParameterType.IsClass && p.ParameterType != typeof(string)));
        }

        /// <summary>
        /// Maps each screen id to its view type. NavigateTo creates these views with this activity
        /// as the only constructor argument, so each type needs a matching constructor.
        /// </summary>
        static void RegisterScreens(INavigationService navigation)
        {
            navigation.Register(ScreenIdentifier.Login, typeof(LoginView));
            navigation.Register(ScreenIdentifier.QuickStart, typeof(QuickStartView));
            navigation.Register(ScreenIdentifier.RegisterNewPlayer, typeof(RegisterNewPlayerView));
            navigation.Register(ScreenIdentifier.CountrySelection, typeof(CountrySelectionView));
            navigation.Register(ScreenIdentifier.Club, typeof(ClubView));
            navigation.Register(ScreenIdentifier.Club_MailDetails, typeof(MailDetailsView));
            navigation.Register(ScreenIdentifier.Shop, typeof(ShopView));
            navigation.Register(ScreenIdentifier.Finances, typeof(FinancesView));
            navigation.Register(ScreenIdentifier.Stadium, typeof(StadiumView));
            navigation.Register(ScreenIdentifier.Stadium_Statistics, typeof(StadiumStatisticsView));
            navigation.Register(ScreenIdentifier.Equipment, typeof(EquipmentView));
            navigation.Register(ScreenIdentifier.Squad, typeof(SquadView));
            navigation.Register(ScreenIdentifier.Squad_Statistics, typeof(PlayerStatisticsView));
            navigation.Register(ScreenIdentifier.Squad_TrainingProgress, typeof(TrainingProgressView));
            navigation.Register(ScreenIdentifier.Scouting, typeof(ScoutingView));
            navigation.Register(ScreenIdentifier.Scouting_Details, typeof(ScoutingDetailsView));
            navigation.Register(ScreenIdentifier.Transfermarket, typeof(TransferMarketView));
            navigation.Register(ScreenIdentifier.Transfermarket_Auction, typeof(AuctionView));
            navigation.Register(ScreenIdentifier.GTLadder, typeof(LadderView));
            navigation.Register(ScreenIdentifier.Friends, typeof(FriendsView));
            navigation.Register(ScreenIdentifier.Friends_Invite, typeof(FriendsInviteView));
            navigation.Register(ScreenIdentifier.Friends_Flags, typeof(FlagCollectionView));
            navigation.Register(ScreenIdentifier.League, typeof(LeagueView));
            navigation.Register(ScreenIdentifier.Live, typeof(LiveView));
            navigation.Register(ScreenIdentifier.Settings, typeof(SettingsView));
            navigation.Register(ScreenIdentifier.Lineup, typeof(LineupInfoView));
            navigation.Register(ScreenIdentifier.Lineup_Formation, typeof(LineupFormationView));
            navigation.Register(ScreenIdentifier.Training, typeof(TrainingView));
        }

        #endregion

        #region INavigator

        /// <summary>
        /// The resource bar is shown, and resources are refreshed, for game screens even when the
        /// page does not change.
        /// </summary>
        public void NavigateTo(Type screenType, bool isGameScreen, bool toModalScreen)
        {
            CloseMenus();
            _resourceBar.Visibility = isGameScreen ? ViewStates.Visible : ViewStates.Gone;
            if (isGameScreen)
            {
                _resources.Update().FireAndForgetSafeAsync();
            }

            // First visit creates the page with Activator and caches it; later visits take it from
            // the cache.
            if (!_pages.TryGetValue(screenType, out var page))
            {
                page = (View)Activator.CreateInstance(screenType, this);
                _pages[screenType] = page;
            }
            // Navigating to the page already shown stops here, so no disappearing or appearing
            // events run.
            if (page == _currentPage)
            {
                return;
            }

            (_currentPage as IPureView)?.OnDisappearing();
            // Only one page sits in the container at a time; the removed page stays alive in the
            // cache.
            _pageContainer.RemoveAllViews();
            _pageContainer.AddView(page);
            _currentPage = page;
            (page as IPureView)?.OnAppearing();
        }

        /// <summary>
        /// Does nothing when the current page is not an ITabbedView.
        /// </summary>
        public void SelectTab(int tabIndex)
        {
            (_currentPage as ITabbedView)?.SelectTab(tabIndex);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Passes results from Facebook's login activity to the Facebook callback manager.
            FacebookCallbackManager.OnActivityResult(requestCode, (int)resultCode, data);
        }

        /// <summary>
        /// Back closes, in order, an open menu, then the chat, and only then navigates back.
        /// </summary>
        public override void OnBackPressed()
        {
            if (_mainMenu.Visibility == ViewStates.Visible || _contextMenu.Visibility == ViewStates.Visible)
            {
                CloseMenus();
                return;
            }
            if (_chatPanel.Visibility == ViewStates.Visible)
            {
                ToggleChat();
                return;
            }
            _navigation.NavigateBack();
        }

        #endregion

        #region IShellView

        /// <summary>
        /// Also closes any open menu, so nothing stays open while locked.
        /// </summary>
        public void Lock()
        {
            _locked = true;
            CloseMenus();
        }

        public void Unlock()
        {
            _locked = false;
        }

        public void StartProgress()
        {
            // Two StartProgress calls and one StopProgress leave the count at 1 and the indicator
            // visible.
            _progress++;
            _loadingIndicator.Visibility = ViewStates.Visible;
        }

        public void StopProgress()
        {
            // Extra StopProgress calls clamp at 0 rather than going negative.
            _progress = Math.Max(0, _progress - 1);
            _loadingIndicator.Visibility = _progress > 0 ? ViewStates.Visible : ViewStates.Gone;
        }

        /// <summary>
        /// The main menu: one item for each menu entry that has a screen.
        /// </summary>
        public void UpdateMenu()
        {
            // The menu is rebuilt from scratch each time, which also clears any badge marks.
            _mainMenuItems.RemoveAllViews();
            // Only menu entries that map to a screen get an item. Support shows the help contents
            // instead of navigating, and the selected item is the one whose screen is current.
            var cells = Enum.GetValues(typeof(MenuItemIdentifier)).Cast<MenuItemIdentifier>()
                .Where(id => id.GetScreenIdentifier() != ScreenIdentifier.None)
                .Select(id => new MainMenuCell
                {
                    Text = id.ToString().Translate(),
                    Section = id.ToString(),
                    Command = id == MenuItemIdentifier.Support
                        ? new Command(() => { CloseMenus(); ComponentFactory.Resolve<IHelpshiftService>().ShowHelp(HelpSection.Contents).FireAndForgetSafeAsync(); })
                        : new Command<ScreenIdentifier>(screen => _navigation.NavigateTo(screen)),
                    CommandParameter = id.GetScreenIdentifier(),
                    IsSelected = id.GetScreenIdentifier() == _navigation.GetCurrentScreen(),
                    TutorialControlId = "Menu_" + id,
                });
            foreach (var cell in cells)
            {
                // The tag carries "Menu_" plus the id, which UpdateBadge looks up with
                // FindViewWithTag.
                var item = new TextView(this) { Text = cell.Text, Tag = cell.TutorialControlId, Selected = cell.IsSelected };
                item.Click += (sender, e) => cell.Command.Execute(cell.CommandParameter);
                _mainMenuItems.AddView(item);
            }
        }

        public void ShowNotification(BadgeControllerType type, string message, string extra)
        {
            // Builds the notification from the type's name, the extra, the message and a null last
            // argument.
            ShowNotification(new NotificationData(type.ToString(), extra, message, null));
        }

        public void ShowNotification(NotificationData notification)
        {
            // Each notification gets its own view, removed from the layer when it reports
            // Finished.
            var view = new SideNotificationView(this);
            view.Finished += (sender, e) => _notificationLayer.RemoveView(view);
            _notificationLayer.AddView(view);
            view.Show(notification);
        }

        public void UpdateBadge(MenuItemIdentifier id)
        {
            var item = _mainMenuItems.FindViewWithTag("Menu_" + id) as TextView;
            // The suffix check keeps a second call from adding a second mark; a missing item is
            // skipped.
            if (item != null && !item.Text.EndsWith(" •"))
            {
                item.Text += " •";
            }
        }

        public void OpenMainMenu()
        {
            // Rebuilt before showing so the selected item matches the current screen.
            UpdateMenu();
            _mainMenu.Visibility = ViewStates.Visible;
        }

        #endregion

        #region IEntryWatcher

        public void EntryGotFocus(object view)
        {
        }

        public void EntryDone()
        {
            // After text entry ends, the immersive full-screen mode is applied again.
            HideSystemUI();
        }

        #endregion

        void ToggleMainMenu()
        {
            // While locked the menu button neither opens nor closes the menu.
            if (_locked)
            {
                return;
            }
            if (_mainMenu.Visibility == ViewStates.Visible)
            {
                CloseMenus();
            }
            else
            {
                OpenMainMenu();
            }
        }

        /// <summary>
        /// The chat panel over the page: made on first use, opened and closed by the chat button (or back).
        /// </summary>
        void ToggleChat()
        {
            if (_chatPanel.Visibility == ViewStates.Visible)
            {
                _chatPanel.Visibility = ViewStates.Gone;
                // Closing hides the panel and tells the chat view it has disappeared.
                _chat.OnDisappearing();
                return;
            }
            // The chat view is created on first open and kept for later openings.
            if (_chat == null)
            {
                _chat = new ChatView(this);
                _chatPanel.AddView(_chat);
            }
            // Opening the chat closes any open menu first.
            CloseMenus();
            _chatPanel.Visibility = ViewStates.Visible;
            _chat.OnAppearing();
        }

        void CloseMenus()
        {
            _mainMenu.Visibility = ViewStates.Gone;
            _contextMenu.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// The title, the resource bar, the context menu and the loading overlay from their view-models.
        /// </summary>
        void UpdateShell()
        {
            _title.Text = _shell.Title;
            _loadingOverlay.Visibility = _shell.IsLoadingScreenVisisble ? ViewStates.Visible : ViewStates.Gone;
            // N0 formats with group separators and no decimals in the current culture, so 1234567
            // shows as 1,234,567 in an English culture.
            _money.Text = _resources.Money.ToString("N0");
            _stars.Text = _resources.GTStars.ToString("N0");
            _medipacks.Text = _resources.Medipacks.ToString("N0");
            FindViewById(Resource.Id.purchaseButton).Visibility = _resources.IsPurchaseAvailable ? ViewStates.Visible : ViewStates.Gone;

            var items = _shell.ContextMenuItems;
            // A null or empty item list hides the context menu button; the loop below treats null
            // as empty.
            _contextMenuButton.Visibility = items == null || items.Count == 0 ? ViewStates.Gone : ViewStates.Visible;
            // Items are rebuilt on every shell or resource change.
            _contextMenu.RemoveAllViews();
            foreach (var menuItem in items ?? new List<ContextMenuItem>())
            {
                var item = new TextView(this) { Text = menuItem.Title, Tag = menuItem.TutorialControlId };
                item.Click += (sender, e) =>
                {
                    // The menus close before the item's command runs; an item without a command
                    // only closes them.
                    CloseMenus();
                    menuItem.Command?.Execute(menuItem.CommandParameter);
                };
                _contextMenu.AddView(item);
            }
        }

        /// <summary>
        /// Puts a view (a popup) over the whole screen.
        /// </summary>
        public void AddView(View view)
        {
            // The popup layer covers the page, bars and menus, so added views sit above them.
            FindViewById<FrameLayout>(Resource.Id.popupLayer).AddView(view);
        }

        public void HideSystemUI()
        {
            // Hides the status and navigation bars in sticky immersive mode; the flags are cast
            // because the property is typed as StatusBarVisibility.
            Window.DecorView.SystemUiVisibility = (StatusBarVisibility)(SystemUiFlags.ImmersiveSticky
                | SystemUiFlags.LayoutStable
                | SystemUiFlags.LayoutHideNavigation
                | SystemUiFlags.LayoutFullscreen
                | SystemUiFlags.HideNavigation
                | SystemUiFlags.Fullscreen);
        }
    }
}
