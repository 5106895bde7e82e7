/*
 * Drives the in-app tutorial as one shared instance. It fetches the current step from the tutorial
 * service, moves to that step's screen, shows the character popup and highlights the control the
 * user must tap. Init starts the flow; a tap on the highlighted control, the finish command or a
 * failed highlight make FinishTutorialStep report the step done and pass the next step back
 * through Update. IsStepPerformed may park a step in _suspendedStep while it navigates to a menu,
 * tab or submenu, and Continue resumes it afterwards. A null step ends the tutorial and raises
 * TutorialFinished.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace GALBERIX.Core
{
    public class TutorialManager
    {
        /// <summary>
        /// Normal start goes through UpdateTutorial, where any server step other than this one is
        /// skipped; in the dummy flow it is redirected to PadTopicId.
        /// </summary>
        private const string StartTopicId = "General#1";
        private const string ResetTopicId = "";
        /// <summary>
        /// These two topics bound the short tutorial used when the controller reports a dummy
        /// tutorial; any other topic found there is reset to PadFinishTopicId.
        /// </summary>
        private const string PadTopicId = "IpadStart";
        private const string PadFinishTopicId = "Reward#2";

        /// <summary>
        /// Several prefixes overlap. MenuItemPrefix starts with MenuPrefix, so menu item IDs also
        /// pass the MenuPrefix checks. ContextMenuPrefix starts with ContextMenuItemPrefix, which
        /// is why the context-menu test also excludes the button ID.
        /// </summary>
        private const string MenuPrefix = "menu_";
        private const string MenuItemPrefix = "menu_item_";
        private const string DropdownItemPrefix = "dropdown_item_";
        private const string ContextMenuPrefix = "context_menu_button";
        private const string ContextMenuItemPrefix = "context_menu_";

        /// <summary>
        /// Lazy builds the instance on first access to Instance, resolving services from the
        /// container at that moment.
        /// </summary>
        private static Lazy<TutorialManager> _instance = new Lazy<TutorialManager>(() => new TutorialManager());
        public static TutorialManager Instance => _instance.Value;
        /// <summary>For a new start: the next Instance is made anew, with the services of the container set by then.</summary>
        public static void Renew() => _instance = new Lazy<TutorialManager>(() => new TutorialManager());

        private readonly ITutorialService _tutorialService;
        private readonly ITutorialController _tutorialController;
        private readonly IDeviceService _deviceService;

        /// <summary>
        /// The step currently on screen with its popup or highlight; TopicID comparisons against it
        /// stop a repeated Update from redrawing the same step.
        /// </summary>
        private TutorialStep _currentStep;
        /// <summary>
        /// Holds a step waiting for navigation to finish; IsStepPerformed clears it at the start of
        /// every call, so only a suspension made in the latest call survives.
        /// </summary>
        private TutorialStep _suspendedStep;

        /// <summary>
        /// When true, IsStepPerformed skips navigating to the step's screen. It is set once a step
        /// has been shown, or after a submenu has been activated.
        /// </summary>
        private bool _restored;
        /// <summary>
        /// Guards Init so it runs once per instance; Reset does not clear it.
        /// </summary>
        private bool _inited;

        public event EventHandler TutorialFinished;

        public TutorialManager()
        {
            // Lets a view finish the current step directly, bypassing ControlActivated and its
            // delay.
            FinishTutorialStepCommand = new AsyncCommand(FinishTutorialStep);

            _tutorialService = ComponentFactory.Resolve<ITutorialService>();
            _tutorialController = ComponentFactory.Resolve<ITutorialController>();
            _deviceService = ComponentFactory.Resolve<IDeviceService>();

            Parameters = new Dictionary<string, string>();
        }

        private NavigationPath GetPath(TutorialStep tutorialStep)
        {
            return NavigationPath.FromTutorialStep(tutorialStep);
        }

        public string SuspendedControlId => _suspendedStep?.ControlID;

        public bool InProgress => (_currentStep != null) || (_suspendedStep != null);
        public bool CanSkip => (_currentStep?.CanSkip ?? false) || (_suspendedStep?.CanSkip ?? false);

        /// <summary>
        /// Only a tap on the current step's control counts; any other tap is ignored. Locking the
        /// UI and hiding the tutorial views before the delay stops a second tap while the step is
        /// being finished.
        /// </summary>
        public void ControlActivated(string controlID)
        {
            if ((_currentStep == null) || (_currentStep.ControlID != controlID))
            {
                return;
            }

            LockUI();
            _tutorialController.HideTutorialServiceViews(true);

            _deviceService.PerformAfterDelay(FinishCurrentStep, GetDelayAfterControlActivated());
        }

        /// <summary>
        /// Picks the delay before finishing the step. Listed topics use fixed values; otherwise
        /// menu controls wait 2000 and all others 1000. For example, control "menu_item_x" on an
        /// unlisted topic waits 2000, while "Training#3" waits 1000 whatever its control.
        /// </summary>
        private int GetDelayAfterControlActivated()
        {
            switch(_currentStep.TopicID)
            {
                case "TransferMarket#1":
                    return 3000;
                case "TransferMarket#13":
                    return 2000;
                case "Training#3":
                    return 1000;
                case "Ladder#12": 
                case "Ladder#14":
                    return 2000;
                case "Ladder#16":
                    return 4000;
            }
            return _currentStep.ControlID.StartsWith(MenuPrefix) ? 2000 : 1000;
        }

        public int GetMenuScrollIndex()
        {
            // A null current step matches no case and falls through to 0, like any unlisted topic.
            switch (_currentStep?.TopicID)
            {
                case "General#4": return 10;
                case "TransferMarket#17": return 7;
                case "Lineup#15": return 8;
                case "Training#12": return 12;
            }
            return 0;
        }

        public void RestartAnimations()
        {
            _tutorialController.RestartAnimations();
        }

        /// <summary>
        /// Clears the step state only; it tells neither the server nor the UI, and _inited stays
        /// set.
        /// </summary>
        public void Reset()
        {
            _currentStep = null;
            _suspendedStep = null;
            _restored = false;
        }

        public void Init()
        {
            if (_inited)
            {
                return;
            }

            _inited = true;
            // The UI stays locked until the first step is shown or the tutorial ends.
            LockUI();

            // Dummy mode keeps only the pad start and finish steps; otherwise the server tutorial
            // is loaded.
            if (_tutorialController.GetIsDummyTutorial())
            {
                InitDummyTutorial().FireAndForgetSafeAsync();
            }
            else
            {
                _restored = false;
                UpdateTutorial().FireAndForgetSafeAsync();
            }
        }

        private async Task InitDummyTutorial()
        {
            TutorialResponse response = await _tutorialService.GetTutorial();
            // With no step there is nothing to show, so the lock taken in Init is released here.
            if (response?.CurrentStep == null)
            {
                _tutorialController.UnlockUI();
                return;
            }

            // Any topic outside the three allowed ones, such as "Lineup#3", makes the server jump
            // to the pad finish step instead.
            if (!new[] { StartTopicId, PadTopicId, PadFinishTopicId }.Contains(response.CurrentStep.TopicID))
            {
                await ResetPadTo(PadFinishTopicId);
                return;
            }

            // A fresh start is redirected to the pad start step; pad start or pad finish steps are
            // shown as they are.
            if (response.CurrentStep.TopicID == StartTopicId)
            {
                await ResetPadTo(PadTopicId);
                return;
            }
    
            Update(response.CurrentStep);
        }

        private async Task ResetPadTo(string topicId)
        {
            // Marks the state as restored so the reset step is shown without navigating to its
            // screen.
            _restored = true;
            await ResetTutorialTask(topicId);
        }

        public void Continue()
        {
            if (_suspendedStep == null)
            {
                return;
            }

            LockUI();

            // Retries the suspended step after a delay with isContinue set. That skips both the
            // same-topic check and NeedToSuspend. The UI is unlocked only if the step reaches the
            // screen; otherwise it may suspend again.
            _deviceService.PerformAfterDelay(() =>
            {
                if (IsStepPerformed(_suspendedStep, true))
                {
                    _restored = true;
                    _deviceService.PerformAfterDelay(_tutorialController.UnlockUI, 500);
                }
            }, 1000);
        }

        public void ResetTutorial()
        {
            // Clearing the flag lets the first step after the reset navigate to its own screen.
            _restored = false;
            LockUI();
            ResetTutorialTask(ResetTopicId).FireAndForgetSafeAsync();
        }

        public async Task<bool> TrySkipTutorial()
        {
            // Declining the prompt returns false without locking the UI or contacting the server.
            if (await ComponentFactory.Resolve<IPopupService>().ShowYesNoMessageAsync("SkipTutorialTitle".Translate(), "SkipTutorial".Translate(), Character.Anna))
            {
                LockUI();
                TutorialResponse response = await _tutorialService.SkipTutorial();
                // The server's reply goes through Update; a null step ends the tutorial.
                Update(response.CurrentStep);
                return true;
            }
            return false;
        } 

        /// <summary>
        /// Runs both as the delayed callback after a control tap and when a control cannot be
        /// highlighted.
        /// </summary>
        private void FinishCurrentStep()
        {
            LockUI();
            FinishTutorialStep().FireAndForgetSafeAsync();
            
        }

        public void RestartCurrentStep()
        {
            LockUI();
            // forceRestart bypasses the same-topic check, so the same step is drawn again once the
            // views are hidden.
            _tutorialController.HideTutorialServiceViews(true, () => Update(_currentStep, true));
        }

        private async Task UpdateTutorial()
        {
            TutorialResponse response = await _tutorialService.GetTutorial();
            // A stored step other than the start topic is skipped on the server, so the tutorial
            // only begins from its first step.
            if ((response.CurrentStep != null) && (response.CurrentStep.TopicID != StartTopicId))
            {
                response = await _tutorialService.SkipTutorial(); // To prevent "use by mistake" case
            }
            Update(response.CurrentStep);
        }

        private async Task FinishTutorialStep()
        {
            LockUI();
            // The reward flag is read before Update replaces _currentStep, so it belongs to the
            // step just finished; resources refresh only after the next step is handled.
            bool hasReward = _currentStep != null && _currentStep.HasReward;
            TutorialResponse response = await _tutorialService.FinishTutorialStep();
            Update(response.CurrentStep);
            if (hasReward)
            {
                ResourceService.Current.Update();
            }
        }

        private async Task ResetTutorialTask(string topicId)
        {
            TutorialResponse response = await _tutorialService.ResetTutorial(topicId);
            Update(response.CurrentStep);
        }

        private void Update(TutorialStep tutorialStep, bool forceRestart = false)
        {
            // The UI is unlocked only when the step was shown or the tutorial ended. A suspended
            // step keeps it locked until Continue succeeds; a failed highlight leaves unlocking to
            // the finish round trip.
            if (IsStepPerformed(tutorialStep, false, forceRestart))
            {
                _deviceService.PerformAfterDelay(_tutorialController.UnlockUI, 500);
            }
        }

        private bool NeedToSuspend(string topicId)
        {
            return false;
        }

        /// <summary>
        /// Returns true when the step is on screen or the tutorial has ended. Returns false when
        /// the step was suspended for navigation or finished because its control could not be
        /// highlighted.
        /// </summary>
        private bool IsStepPerformed(TutorialStep tutorialStep, bool isContinue = false, bool forceRestart = false)
        {
            _suspendedStep = null;

            if (tutorialStep == null)
            {
                _tutorialController.HideTutorialServiceViews(true);
                _tutorialController.UnlockUI();
                _currentStep = null;
                TutorialFinished?.Invoke(this, EventArgs.Empty);
                return true;
            }
            // A plain Update for the topic already shown is treated as done without redrawing;
            // Continue and restarts skip this check.
            if (!isContinue && !forceRestart)
            {
                if (_currentStep?.TopicID == tutorialStep.TopicID)
                {
                    return true;
                }
            }

            _tutorialController.HideTutorialServiceViews(true);

            // Navigation happens only on phones and only before a step has been restored. Pads and
            // restored states show the step in place.
            if (!_restored && !_deviceService.IsPad)
            {
                NavigationPath path = GetPath(tutorialStep);
                MenuItemIdentifier currentMenuItem = _tutorialController.GetCurrentMenuItem();
                int currentTabIndex = _tutorialController.GetCurrentTabIndex();
                // When the step's menu or tab differs from the current one, the step is suspended
                // and the app navigates there. Controls starting with "menu_" are the menu itself,
                // so they are highlighted without moving.
                if ((path.MenuId != MenuItemIdentifier.None) && (path.MenuId != currentMenuItem || path.TabIndex != currentTabIndex))
                {
                    if (!tutorialStep.ControlID.StartsWith(MenuPrefix))
                    {
                        _suspendedStep = tutorialStep;
                        _tutorialController.NavigateTo(path.MenuId, path.TabIndex);
                        return false;
                    }
                }
                // A submenu is opened and the step suspended; setting _restored means the Continue
                // that follows shows the step without navigating again.
                if (path.SubmenuId != SubmenuIdentifier.None)
                {
                    _suspendedStep = tutorialStep;
                    _tutorialController.ActivateSubmenu(path.SubmenuId);
                    _restored = true;
                    return false;
                }
            }

            _restored = true;

            if (!isContinue && NeedToSuspend(tutorialStep.TopicID))
            {
                _suspendedStep = tutorialStep;
                return false;
            }

            // The step becomes current before its special action and popup, so LockUI and
            // IsCurrentTopicIn see the new topic.
            _currentStep = tutorialStep;
            SpecialAction(tutorialStep.TopicID);

            // The popup appears only when the step names a character; otherwise the highlight is
            // told to stand alone through the last TryToHighlightControl argument.
            bool showPopup = !string.IsNullOrEmpty(tutorialStep.CharacterID);

            if (showPopup)
            {
                // Each Parameters key found in the message is replaced by its value. The step's
                // own Message is changed, so a restart shows the already substituted text.
                foreach (string key in Parameters.Keys)
                {
                    if (tutorialStep.Message.Contains(key))
                    {
                        tutorialStep.Message = tutorialStep.Message.Replace(key, Parameters[key]);
                    }
                }
                _tutorialController.ShowPopup(tutorialStep);
            }

            if (string.IsNullOrEmpty(tutorialStep.ControlID))
            {
                return true;
            }

            // Items inside a context menu need the menu open first; the context-menu button
            // itself, which also matches the shorter prefix, is excluded.
            if (tutorialStep.ControlID.StartsWith(ContextMenuItemPrefix) && !tutorialStep.ControlID.StartsWith(ContextMenuPrefix))
            {
                _tutorialController.OpenContextMenu();
            }

            // If the control cannot be highlighted, the step is finished at once so the tutorial
            // cannot stall on a missing control.
            if (!_tutorialController.TryToHighlightControl(tutorialStep.ControlID, ButtonCanBeDisabled(), tutorialStep.ControlID.StartsWith(DropdownItemPrefix), !showPopup))
            {
                FinishCurrentStep();
                return false;
            }

            return true;
        }

        private void LockUI()
        {
            // The lock is called with true only while the current or suspended topic is
            // "TransferMarket#2".
            _tutorialController.LockUI(IsCurrentTopicIn("TransferMarket#2"));
        }

        private bool ButtonCanBeDisabled()
        {
            return IsCurrentTopicIn("Training#5");
        }

        /// <summary>
        /// Applies side effects when a topic becomes current. Lineup#6 and Lineup#8 turn the
        /// navigation bar off and back on, and Training#5 and Training#6 do the same for forced
        /// saving.
        /// </summary>
        private void SpecialAction(string topicId)
        {
            switch (topicId)
            {
                case "TransferMarket#1":
                    ComponentFactory.Resolve<TransferMarketViewModel>().ResetCommand.Execute(null);
                    break;
                case "Lineup#6":
                    ComponentFactory.Resolve<ResourcesViewModel>().IsNavigationBarEnabled = false;
                    break;
                case "Lineup#8":
                    ComponentFactory.Resolve<ResourcesViewModel>().IsNavigationBarEnabled = true;
                    break;
                case "Ladder#17":
                    _tutorialController.CloseLadderPopup();
                    break;
                case "Training#5":
                    ComponentFactory.Resolve<TeamTrainingViewModel>().SetForceSaveEnabled(true);
                    break;
                case "Training#6":
                    ComponentFactory.Resolve<TeamTrainingViewModel>().SetForceSaveEnabled(false);
                    break;
                case "Reward#1":
                    ComponentFactory.Resolve<INavigationService>().NavigateTo(ScreenIdentifier.Club, 0);
                    break;
            }
        }

        private bool IsCurrentTopicIn(params string[] topics)
        {
            if ((topics == null) || (topics.Length == 0))
            {
                return false;
            }

            if (!InProgress)
            {
                return false;
            }

            // A suspended step takes precedence over the current one, so checks made during
            // navigation already see the upcoming topic.
            TutorialStep tutorialStep = _suspendedStep ?? _currentStep;
            if (tutorialStep == null)
            {
                return false;
            }

            return topics.Contains(tutorialStep.TopicID);
        }

        /// <summary>
        /// Maps placeholder text in step messages to the values substituted into them when a popup
        /// is shown.
        /// </summary>
        public Dictionary<string, string> Parameters { get; }

        public IAsyncCommand FinishTutorialStepCommand { get; }

        /// <summary>
        /// True while the current or suspended topic is one of Lineup#2 through Lineup#6.
        /// </summary>
        public bool ShouldChangeLineup()
        {
            return IsCurrentTopicIn("Lineup#2", "Lineup#3", "Lineup#4", "Lineup#5", "Lineup#6");
        }

        /// <summary>
        /// True while the current or suspended topic is one of Ladder#12 through Ladder#14.
        /// </summary>
        public bool ShouldDecreaseStamina()
        {
            return IsCurrentTopicIn("Ladder#12", "Ladder#13", "Ladder#14");
        }
    }
}
