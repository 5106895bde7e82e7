/*
 * Drives a popup for building, upgrading, deconstructing or speeding up a stadium building. The
 * constructor derives the CanBuild, CanDecrease and lock flags from the building and the
 * buildInProgress flag. It also subscribes to a TimerEngine whose ticks feed TimeLeft,
 * TimerIsRunning and BuildProgress, and Update starts that countdown when the building is under
 * construction. The Build, PremiumBuild and Speedup commands first take payment or confirmation,
 * then call the stadium service through OnBuild or Speedup and pass the status to Finish, which
 * closes the popup. Subclasses fill in prices and texts and supply OnBuild, OnTimeChanged and the
 * premium question; closing disposes the timer.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace GALBERIX.Core
{
    public abstract class BaseStadiumPopupViewModel : BasePopupViewModel, IDisposable
    {
        /// <summary>
        /// Set to null by Dispose, so later Dispose calls find nothing to stop.
        /// </summary>
        private TimerEngine _timerEngine;
        private readonly IPopupService _popupService;

        protected INewStadiumService StadiumService { get; }

        public ICommand ShowLockedCommand { get; }
        public ICommand BuildCommand { get; }
        public ICommand PremiumBuildCommand { get; }
        public ICommand SpeedupCommand { get; }

        private TimeSpan _timeLeft;
        /// <summary>
        /// Every assignment also reformats TimeLeftText, so the bound text stays in step with the
        /// countdown.
        /// </summary>
        public TimeSpan TimeLeft { get => _timeLeft; set { Set(ref _timeLeft, value); TimeLeftText = TimeLeft.ToLocalizedString(true); } }

        private string _timeLeftText;
        public string TimeLeftText { get => _timeLeftText; set => Set(ref _timeLeftText, value); }

        private bool _timerIsRunning;
        public bool TimerIsRunning { get => _timerIsRunning; set => Set(ref _timerIsRunning, value); }

        private decimal _buildProgress;
        public decimal BuildProgress { get => _buildProgress; set => Set(ref _buildProgress, value); }

        private bool _isLockVisible;
        public bool IsLockVisible { get => _isLockVisible; set => Set(ref _isLockVisible, value); }

        private int _euroPrice;
        public int EuroPrice { get => _euroPrice; set => Set(ref _euroPrice, value); }

        private int _premiumPrice;
        public int PremiumPrice { get => _premiumPrice; set => Set(ref _premiumPrice, value); }

        private string _profit;
        public string Profit { get => _profit; set => Set(ref _profit, value); }

        private string _profitIncrease;
        public string ProfitIncrease { get => _profitIncrease; set => Set(ref _profitIncrease, value); }

        private string _cost;
        public string Cost { get => _cost; set => Set(ref _cost, value); }

        private string _costIncrease;
        public string CostIncrease { get => _costIncrease; set => Set(ref _costIncrease, value); }

        private bool _buildInProgress;
        public bool BuildInProgress { get => _buildInProgress; set => Set(ref _buildInProgress, value); }

        private bool _canBuild;
        public bool CanBuild { get => _canBuild; set => Set(ref _canBuild, value); }

        private bool _canDecrease;
        public bool CanDecrease { get => _canDecrease; set => Set(ref _canDecrease, value); }

        public Building Building { get; }

        protected int SpeedupCost { get; }

        /// <summary>
        /// The flags are fixed here from the arguments. Example: with buildInProgress true,
        /// CanBuild and CanDecrease are false, and IsLockVisible is true only if this building is
        /// not itself under construction and can still gain a level.
        /// </summary>
        public BaseStadiumPopupViewModel(Building building, bool buildInProgress, int speedUpCost)
        {
            Background = PopupBackground.Spotlights;
            Building = building;
            SpeedupCost = speedUpCost;
            BuildInProgress = buildInProgress;
            CanBuild = !buildInProgress && building.IsNotMaxLevel;
            CanDecrease = !buildInProgress && building.IsNotMinLevel;
            IsLockVisible = buildInProgress && !building.IsUnderConstruction && building.IsNotMaxLevel;

            _timerEngine = new TimerEngine();
            // Dispose detaches this handler; otherwise the timer's event would keep a reference to
            // this popup.
            _timerEngine.TimeChanged += OnTimeChanged;

            _popupService = ComponentFactory.Resolve<IPopupService>();
            StadiumService = ComponentFactory.Resolve<INewStadiumService>();

            ShowLockedCommand = new AsyncCommand(ShowLocked);
            BuildCommand = new AsyncCommand(Build);
            PremiumBuildCommand = new AsyncCommand(PremiumBuild);
            SpeedupCommand = new AsyncCommand<BuildingData>(Speedup);
        }

        /// <summary>
        /// Only a building under construction gets a countdown; with subproperties it ends at their
        /// latest end time and spans their summed durations (see Building).
        /// </summary>
        public override Task Update()
        {
            if (Building.IsUnderConstruction)
                SetEndDate(Building.BuildEnd, Building.TotalBuildSeconds);
            
            return base.Update();
        }

        /// <summary>
        /// Copies each tick into the bindable properties. When the popup was opened for a running
        /// build and the countdown has finished, it closes with Done and skips the subclass hook.
        /// </summary>
        private void OnTimeChanged(object sender, TimeChangedEventArgs e)
        {
            TimeLeft = e.TimeLeft;

            TimerIsRunning = !e.IsFinished;
            BuildProgress = e.Progress;

            if (BuildInProgress && !TimerIsRunning)
            {
                Close(PopupResult.Done);
                return;
            }

            OnTimeChanged();
        }

        /// <summary>
        /// Hook run on each tick that did not close the popup; subclasses recompute speedup prices
        /// here.
        /// </summary>
        protected virtual void OnTimeChanged()
        {
            
        }

        protected void SetEndDate(DateTime date, double totalBuildSeconds)
        {
            _timerEngine.SetEndDate(date, totalBuildSeconds);
        }

        private async Task ShowLocked()
        {
            await _popupService.ShowOkMessageAsync("BuildingInProgressTitle".Translate(),
                "BuildingInProgressMessage".Translate(),
                "Ok".Translate(),
                Character.Anna);
        }

        /// <summary>
        /// The price comes from the BuildingData passed as the command parameter, not from
        /// Building. A declined or failed star payment returns before the service is called.
        /// </summary>
        private async Task Speedup(BuildingData buildingData)
        {
            var speedupPrice = buildingData.GetSpeedupPrice(SpeedupCost);
            
            var spent = await ResourceService.Current.SpentGTStars(
                speedupPrice,
                "BuildingSpeedupTitle".Translate(),
                string.Format("BuildingSpeedupQuestion".Translate(), buildingData.Name, speedupPrice),
                Character.Anna);

            if (!spent)
                return;

            var response = await StadiumService.Speedup(buildingData.Id);

            await Finish(response.Status);
        }

        /// <summary>
        /// The prompt text comes from the subclass through GetPremiumBuildQuestion; after payment
        /// OnBuild runs with premium set to true.
        /// </summary>
        private async Task PremiumBuild()
        {
            var spent = ResourceService.Current.SpentGTStars(
                PremiumPrice,
                "BuildingUpgradeTitle".Translate(),
                GetPremiumBuildQuestion(),
                Character.Anna);

            if (!await spent)
                return;

            await BuildTask(true);
        }

        /// <summary>
        /// A positive EuroPrice is charged in money. Zero or less means nothing is charged, and the
        /// user is instead asked to confirm a deconstruction. Either refusal returns without
        /// building.
        /// </summary>
        private async Task Build()
        {
            if (EuroPrice > 0)
            {
                var result = await ResourceService.Current.SpentMoney(EuroPrice);
                if (!result)
                    return;
            }
            else
            {
                var result = await ComponentFactory.Resolve<IPopupService>().ShowYesNoMessageAsync(
                    "DeconstructionTitle".Translate(),
                    "DeconstructionQuestion".Translate(),
                    Character.Anna);

                if (!result)
                    return;
            }

            await BuildTask(false);
        }

        private async Task BuildTask(bool premium)
        {
            var status = await OnBuild(premium);
            await Finish(status);
        }

        /// <summary>
        /// A non-OK status reloads resources before closing with Canceled; only OK closes with
        /// Done.
        /// </summary>
        private async Task Finish(ResponseStatus result)
        {
            if (result != ResponseStatus.OK)
            {
                await ResourceService.Current.UpdateAsync();
                Close(PopupResult.Canceled);
                return;
            }

            Close(PopupResult.Done);
        }

        /// <summary>
        /// The default reports OK without any request, so a subclass that does not override it
        /// closes as Done after payment.
        /// </summary>
        protected virtual Task<ResponseStatus> OnBuild(bool premium) => Task.FromResult(ResponseStatus.OK);

        /// <summary>
        /// Closing always disposes, so the timer stops and its handler is detached once the popup
        /// is gone.
        /// </summary>
        public override void OnClose(PopupResult popupResult)
        {
            base.OnClose(popupResult);
            Dispose();
        }

        /// <summary>
        /// Repeated calls are harmless: the null check and reset make every call after the first do
        /// nothing.
        /// </summary>
        public void Dispose()
        {
            if (_timerEngine != null)
            {
                _timerEngine.Stop();
                _timerEngine.TimeChanged -= OnTimeChanged;
                _timerEngine = null;
            }
        }

        protected abstract string GetPremiumBuildQuestion();
    }
}
