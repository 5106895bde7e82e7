/*
 * Backs the settings screen: notification and audio toggles, a language list, account actions and
 * a version string. Update fills the toggles from two sources, device-local preferences and the
 * server's notification settings, while _isUpdating keeps those assignments from triggering a
 * save. Each toggle setter writes its value to the preferences service when TrySet returns true.
 * The seven server-backed toggles also call CallSettingsUpdate, which restarts a one-second
 * one-shot timer, so a burst of changes collapses into one UpdateSettingsAsync call that sends all
 * seven values together. Facebook callbacks link or unlink the account, and Init adds admin-only
 * entries to the shell's context menu.
 */
namespace GALBERIX.Core
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Xamarin.Essentials;

    public class SettingsViewModel : BaseViewModel
    {
        /// <summary>
        /// Filled from the server's user data in Update and read back after the update-user popup;
        /// this class never saves it.
        /// </summary>
        public string ManagerName
        {
            get => _managerName;
            set
            {
                Set(ref _managerName, value);
            }
        }

        /// <summary>
        /// Local-only toggle, like the sound, season, sponsor, contract, training, building,
        /// auction-end and return-invite ones: stored only through the preferences service and
        /// never sent to the server. When TrySet returns false the stored preference is left
        /// untouched.
        /// </summary>
        public bool IsMusicEnabled
        {
            get => _isMusicEnabled;
            set
            {
                if (TrySet(ref _isMusicEnabled, value))
                {
                    _preferencesService.IsMusicEnabled = value;
                }
            }
        }

        public bool IsSoundEnabled
        {
            get => _isSoundEnabled;
            set
            {
                if (TrySet(ref _isSoundEnabled, value))
                {
                    _preferencesService.IsSoundEnabled = value;
                }
            }
        }

        public bool IsSeasonInformationEnabled
        {
            get => _isSeasonInformationEnabled;
            set
            {
                if (TrySet(ref _isSeasonInformationEnabled, value))
                {
                    _preferencesService.IsSeasonInformationEnabled = value;
                }
            }
        }

        public bool IsSponsorExpiredEnabled
        {
            get => _isSponsorExpiredEnabled;
            set
            {
                if (TrySet(ref _isSponsorExpiredEnabled, value))
                {
                    _preferencesService.IsSponsorExpiredEnabled = value;
                }
            }
        }

        public bool IsPlayerContractEndEnabled
        {
            get => _isPlayerContractEndEnabled;
            set
            {
                if (TrySet(ref _isPlayerContractEndEnabled, value))
                {
                    _preferencesService.IsPlayerContractEndEnabled = value;
                }
            }
        }

        public bool IsSingleTrainingExpiredEnabled
        {
            get => _isSingleTrainingExpiredEnabled;
            set
            {
                if (TrySet(ref _isSingleTrainingExpiredEnabled, value))
                {
                    _preferencesService.IsSingleTrainingExpiredEnabled = value;
                }
            }
        }

        public bool IsBuildingCompleteEnabled
        {
            get => _isBuildingCompleteEnabled;
            set
            {
                if (TrySet(ref _isBuildingCompleteEnabled, value))
                {
                    _preferencesService.IsBuildingCompleteEnabled = value;
                }
            }
        }

        public bool IsAuctionEndSoonEnabled
        {
            get => _isAuctionEndSoonEnabled;
            set
            {
                if (TrySet(ref _isAuctionEndSoonEnabled, value))
                {
                    _preferencesService.IsAuctionEndSoonEnabled = value;
                }
            }
        }

        /// <summary>
        /// Server-backed toggle: CallSettingsUpdate schedules a delayed save of all seven
        /// notification flags, and the value is also mirrored into local preferences. The save runs
        /// after the delay, so the backing field already holds the new value when the request is
        /// built.
        /// </summary>
        public bool IsAuctionOverbidEnabled
        {
            get => _isAuctionOverbidEnabled;
            set
            {
                if (TrySet(ref _isAuctionOverbidEnabled, value))
                {
                    CallSettingsUpdate();

                    _preferencesService.IsAuctionOverbidEnabled = value;
                }
            }
        }

        public bool IsMatchResultsEnabled
        {
            get => _isMatchResultsEnabled;
            set
            {
                if (TrySet(ref _isMatchResultsEnabled, value))
                {
                    CallSettingsUpdate();

                    _preferencesService.IsMatchResultsEnabled = value;
                }
            }
        }

        public bool IsLineupIncompleteEnabled
        {
            get => _isLineupIncompleteEnabled;
            set
            {
                if (TrySet(ref _isLineupIncompleteEnabled, value))
                {
                    CallSettingsUpdate();

                    _preferencesService.IsLineupIncompleteEnabled = value;
                }
            }
        }

        public bool IsFriendInviteEnabled
        {
            get => _isFriendInviteEnabled;
            set
            {
                if (TrySet(ref _isFriendInviteEnabled, value))
                {
                    CallSettingsUpdate();

                    _preferencesService.IsFriendInviteEnabled = value;
                }
            }
        }

        public bool IsFriendMatchEnabled
        {
            get => _isFriendMatchEnabled;
            set
            {
                if (TrySet(ref _isFriendMatchEnabled, value))
                {
                    CallSettingsUpdate();

                    _preferencesService.IsFriendMatchEnabled = value;
                }
            }
        }

        public bool IsIneffectiveTrainingEnabled
        {
            get => _isIneffectiveTrainingEnabled;
            set
            {
                if (TrySet(ref _isIneffectiveTrainingEnabled, value))
                {
                    CallSettingsUpdate();

                    _preferencesService.IsIneffectiveTrainingEnabled = value;
                }
            }
        }

        /// <summary>
        /// Although it sits among the notification toggles, this one is local-only: it does not
        /// call CallSettingsUpdate and is not part of the NotificationSettings sent by
        /// UpdateSettingsAsync.
        /// </summary>
        public bool IsReturnInviteEnabled
        {
            get => _isReturnInviteEnabled;
            set
            {
                if (TrySet(ref _isReturnInviteEnabled, value))
                {
                    _preferencesService.IsReturnInviteEnabled = value;
                }
            }
        }

        public bool IsSystemMessagesEnabled
        {
            get => _isSystemMessagesEnabled;
            set
            {
                if (TrySet(ref _isSystemMessagesEnabled, value))
                {
                    CallSettingsUpdate();

                    _preferencesService.IsSystemMessagesEnabled = value;
                }
            }
        }

        public string Version
        {
            get => _version;
            set => Set(ref _version, value);
        }

        public string FacebookUserId
        {
            get => _facebookUserId;
            set => Set(ref _facebookUserId, value);
        }

        /// <summary>
        /// Built once in the constructor with eight entries; each Text value is computed at that
        /// moment and keeps it.
        /// </summary>
        public List<ComboBoxItem> LanguageList { get; }

        public string SelectedLanguage
        {
            get => _selectedLanguage;
            set => Set(ref _selectedLanguage, value);
        }

        /// <summary>
        /// Expression-bodied, so every read of these command properties builds a new command
        /// object.
        /// </summary>
        public ICommand LogoutCommand => new Command(Logout);

        public ICommand UpdateUserCommand => new AsyncCommand(ShowUpdateUserPopup);

        public ICommand ShowMoreAppsCommand => new AsyncCommand(ShowMoreApps);

        private ICommand ResetCommand => new Command(() => { TutorialManager.Instance.ResetTutorial(); });

        private ICommand SwitchServerCommand => new AsyncCommand(SwitchServer);

        #region CTOR

        public SettingsViewModel(ICredentialService credentialService, IUserService userService, IPreferencesService preferencesService, IDeviceService deviceService, IFacebookService facebookService)
        {
            _credentialService = credentialService;
            _userService = userService;
            _preferencesService = preferencesService;
            _deviceService = deviceService;
            _facebookService = facebookService;

            LanguageList = new List<ComboBoxItem>
            {
                new ComboBoxItem { Text = "Language_de".Translate(), Value = "de" },
                new ComboBoxItem { Text = "Language_en".Translate(), Value = "en" },
                new ComboBoxItem { Text = "Language_es".Translate(), Value = "es" },
                new ComboBoxItem { Text = "Language_fr".Translate(), Value = "fr" },
                new ComboBoxItem { Text = "Language_it".Translate(), Value = "it" },
                new ComboBoxItem { Text = "Language_pt".Translate(), Value = "pt" },
                new ComboBoxItem { Text = "Language_ru".Translate(), Value = "ru" },
                new ComboBoxItem { Text = "Language_tk".Translate(), Value = "tk" }
            };
        }

        #endregion

        public override Task Init()
        {
            // Admin entries are registered under tab index -1, which ShellViewModel treats as the
            // screen-wide key. They therefore show on any Settings tab that has no tab-specific
            // menu of its own.
            if (ComponentFactory.Resolve<IAuthService>().IsAdmin)
            {
                Log.Info("Adding admin controls");
                ShellViewModel.SetContextMenuImage(ScreenIdentifier.Settings, -1, "menu_settings");
                ShellViewModel.AddContextMenuItem(ScreenIdentifier.Settings, -1, "SwitchServer".Translate(), SwitchServerCommand);
                ShellViewModel.AddContextMenuItem(ScreenIdentifier.Settings, -1, "ResetTutorial".Translate(), ResetCommand);
                ShellViewModel.AddContextMenuItem(ScreenIdentifier.Settings, -1, "Logout".Translate(), LogoutCommand);
            }
            return base.Init();
        }

        public override async Task Update()
        {
            Title = "Settings".Translate();
            _facebookService.SetCallback(FacebookTokenChanged);

            // While this is true, CallSettingsUpdate returns at once, so the server-backed toggles
            // assigned below load without scheduling a save back to the server. It is cleared only
            // at the very end, after both awaits.
            _isUpdating = true;
            IsMusicEnabled = _preferencesService.IsMusicEnabled;
            IsSoundEnabled = _preferencesService.IsSoundEnabled;
            IsSeasonInformationEnabled = _preferencesService.IsSeasonInformationEnabled;
            IsSponsorExpiredEnabled = _preferencesService.IsSponsorExpiredEnabled;
            IsPlayerContractEndEnabled = _preferencesService.IsPlayerContractEndEnabled;
            IsSingleTrainingExpiredEnabled = _preferencesService.IsSingleTrainingExpiredEnabled;
            IsBuildingCompleteEnabled = _preferencesService.IsBuildingCompleteEnabled;
            IsAuctionEndSoonEnabled = _preferencesService.IsAuctionEndSoonEnabled;
            IsReturnInviteEnabled = _preferencesService.IsReturnInviteEnabled;

            // Server-backed toggles are assigned only when the call returns OK and carries
            // notification settings; otherwise they keep their previous values.
            var response = await _userService.GetPreferences();
            if (response.Status == ResponseStatus.OK)
            {
                if (response?.NotificationSettings != null)
                {
                    IsAuctionOverbidEnabled = response.NotificationSettings.AuctionOverbid;
                    IsMatchResultsEnabled = response.NotificationSettings.MatchResults;
                    IsLineupIncompleteEnabled = response.NotificationSettings.LineupIncomplete;
                    IsFriendInviteEnabled = response.NotificationSettings.FriendInvite;
                    IsIneffectiveTrainingEnabled = response.NotificationSettings.IneffectiveTraining;
                    IsFriendMatchEnabled = response.NotificationSettings.FriendlyMatch;
                    IsSystemMessagesEnabled = response.NotificationSettings.System;
                }
            }

            // User data is read whatever the Status is; the stored reference is what
            // ShowUpdateUserPopup later hands to the popup.
            if (response.UserData != null)
            {
                _userData = response.UserData;

                ManagerName = response.UserData.Name;
            }
            FacebookUserId = _facebookService.UserId;

            var appVersion = ComponentFactory.Resolve<IDeviceService>();
            var backendVersion = await ComponentFactory.Resolve<ICommonService>().GetVersion();
            // Example: app version 2.3, build 41 and backend version 7.1 give "2.3 (41) - 7.1".
            Version = $"{appVersion.AppVersion} ({appVersion.BuildNumber}) - {backendVersion}";
            _isUpdating = false;
        }

        /// <summary>
        /// Only Ok and LoggedOut are handled, and any other callback type is ignored. Ok links the
        /// account without awaiting the link. LoggedOut ends both the Facebook session and the
        /// app's credential session.
        /// </summary>
        private void FacebookTokenChanged(FacebookAuthResult result)
        {
            if (result.CallBack == CallbackType.Ok)
            {
                ConnectFacebook(result).FireAndForgetSafeAsync();
            }
            else if (result.CallBack == CallbackType.LoggedOut)
            {
                IsBusy = true;
                _facebookService?.Logout();
                FacebookUserId = null;
                _credentialService.Logout();
                IsBusy = false;
            }
        }

        private void Logout()
        {
            IsBusy = true;
            _credentialService.Logout();
        }

        /// <summary>
        /// Debounce delay, in milliseconds, between the last server-backed toggle change and the
        /// save request.
        /// </summary>
        private const int SAVE_TRIGGER_DELAY_TIME = 1000;

        private string _managerName;

        private bool _isMusicEnabled;

        private bool _isSoundEnabled;

        private bool _isSeasonInformationEnabled;

        private bool _isSponsorExpiredEnabled;

        private bool _isPlayerContractEndEnabled;

        private bool _isSingleTrainingExpiredEnabled;

        private bool _isBuildingCompleteEnabled;

        private bool _isAuctionEndSoonEnabled;

        private bool _isAuctionOverbidEnabled;

        private bool _isMatchResultsEnabled;

        private bool _isLineupIncompleteEnabled;

        private bool _isFriendInviteEnabled;

        private bool _isFriendMatchEnabled;

        private bool _isIneffectiveTrainingEnabled;

        private bool _isReturnInviteEnabled;

        private bool _isSystemMessagesEnabled;

        private string _version;

        private string _facebookUserId;

        private string _selectedLanguage;

        private readonly ICredentialService _credentialService;

        private readonly IUserService _userService;

        private readonly IPreferencesService _preferencesService;

        private readonly IDeviceService _deviceService;

        private readonly IFacebookService _facebookService;

        /// <summary>
        /// Cancelled and replaced by each UpdateSettingsAsync run, so only the newest run can show
        /// the saved toast.
        /// </summary>
        private CancellationTokenSource _saveTriggerCancellationTokenSource;

        private Timer _saveTriggerTimer;

        /// <summary>
        /// Guards CallSettingsUpdate while Update assigns values loaded from storage and the
        /// server.
        /// </summary>
        private bool _isUpdating;

        /// <summary>
        /// Set by the latest Update whose response carried UserData; passed to the update-user
        /// popup and read back afterwards.
        /// </summary>
        private UserData _userData;

        /// <summary>
        /// Links the Facebook account by sending only the FacebookId to UpdateUser. On failure the
        /// Facebook session is closed and the shown id cleared, so the screen does not show a link
        /// the server rejected. On success the id is shown and shared resources are refreshed.
        /// </summary>
        private async Task ConnectFacebook(FacebookAuthResult facebookAuthResult)
        {
            var succeeded = await _userService.UpdateUser(new UserData { FacebookId = facebookAuthResult.UserId });
            if (!succeeded)
            {
                _facebookService?.Logout();
                FacebookUserId = null;
            }
            else
            {
                FacebookUserId = facebookAuthResult.UserId;
                await ResourceService.UpdateAsync();
            }
        }

        /// <summary>
        /// Debounces saves. Disposing the previous timer before creating a new one restarts the
        /// one-second wait, and Timeout.Infinite as the period makes it fire once. Example: toggles
        /// at 0, 400 and 900 ms leave a single timer due at 1900 ms, which runs one
        /// UpdateSettingsAsync covering all three changes. The callback runs on a thread-pool
        /// thread.
        /// </summary>
        private void CallSettingsUpdate()
        {
            if (_isUpdating)
            {
                return;
            }

            _saveTriggerTimer?.Dispose();
            _saveTriggerTimer = new Timer(
                async _ =>
                {
                    await UpdateSettingsAsync();
                },
                null,
                SAVE_TRIGGER_DELAY_TIME,
                Timeout.Infinite);
        }

        /// <summary>
        /// Sends all seven server-backed flags, read at send time, in one request. It returns true
        /// when the run finishes and false when a newer run has cancelled it. Cancellation is
        /// checked only before and after SavePreferences and the token is not passed to that call,
        /// so a cancelled run's request may still reach the server, but it shows no toast.
        /// </summary>
        private async Task<bool> UpdateSettingsAsync()
        {
            // Cancelling the previous source marks any earlier run still waiting on
            // SavePreferences as stale.
            _saveTriggerCancellationTokenSource?.Cancel();
            _saveTriggerCancellationTokenSource = new CancellationTokenSource();
            var token = _saveTriggerCancellationTokenSource.Token;
            // Carries the outcome out of the Task.Run body, turning cancellation into a false
            // result instead of an exception.
            var taskCompletionSource = new TaskCompletionSource<bool>();
            await Task.Run(async () =>
            {
                try
                {
                    token.ThrowIfCancellationRequested();
                    var succeeded = await _userService.SavePreferences(new PreferencesRequest
                    {
                        NotificationSettings = new NotificationSettings
                        {
                            AuctionOverbid = IsAuctionOverbidEnabled,
                            MatchResults = IsMatchResultsEnabled,
                            LineupIncomplete = IsLineupIncompleteEnabled,
                            FriendInvite = IsFriendInviteEnabled,
                            IneffectiveTraining = IsIneffectiveTrainingEnabled,
                            FriendlyMatch = IsFriendMatchEnabled,
                            System = IsSystemMessagesEnabled
                        }
                    });
                    // Second check: if a newer run started while this request was in flight, the
                    // toast is skipped, so only the latest save confirms.
                    token.ThrowIfCancellationRequested();
                    if (succeeded)
                    {
                        // The toast is a UI call and the surrounding code runs inside Task.Run, so
                        // it is marshalled to the main thread.
                        _deviceService.InvokeOnMainThread(() =>
                        {
                            PopupService.ShowToast("ChangesSaved".Translate());
                        });
                    }

                    taskCompletionSource.TrySetResult(true);
                }
                catch (OperationCanceledException)
                {
                    taskCompletionSource.TrySetResult(false);
                }
            });

            return await taskCompletionSource.Task;
        }

        /// <summary>
        /// Reads ManagerName back from the same _userData object handed to the popup, whether or
        /// not the popup returned true; a true result also refreshes shared resources. Update must
        /// have stored _userData first.
        /// </summary>
        private async Task ShowUpdateUserPopup()
        {
            if (await _userService.ShowUpdateUserPopup(_userData))
            {
                await ResourceService.UpdateAsync();
            }

            ManagerName = _userData.Name;
        }

        /// <summary>
        /// Opens the more-apps page in the system-preferred browser with its title shown and the
        /// toolbar and controls tinted dark olive green.
        /// </summary>
        private async Task ShowMoreApps()
        {
            await Browser.OpenAsync(URLHelper.MoreAppsUrl, new BrowserLaunchOptions()
            {
                LaunchMode = BrowserLaunchMode.SystemPreferred,
                TitleMode = BrowserTitleMode.Show,
                PreferredToolbarColor = System.Drawing.Color.DarkOliveGreen,
                PreferredControlColor = System.Drawing.Color.DarkOliveGreen
            });

        }

        /// <summary>
        /// Asks for confirmation, with the current server as the title and the other one as the
        /// target. Only a yes switches, and the message tells the user that a restart is needed.
        /// </summary>
        private async Task SwitchServer()
        {
            if (await PopupService.ShowYesNoMessageAsync(URLHelper.UseProd ? "PROD" : "STAGE", $"Switch server to {(URLHelper.UseProd ? "STAGE" : "PROD")}? (You have to restart the game after switch.)", Character.AnnaCheer))
            {
                URLHelper.SwitchServer();
            }
        }
    }
}
