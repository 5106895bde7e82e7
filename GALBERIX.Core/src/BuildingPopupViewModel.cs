/*
 * Fills the shared stadium popup for upgrading a single building. The constructor reads prices,
 * profit, cost and duration from the building's Data, and shows the image and level of the next
 * level through a copied Building. A building with a warning cannot be built and offers an
 * explanation command instead. Building calls StadiumService.Build for the building Id, and each
 * timer tick recomputes the speedup price.
 */
using System.Threading.Tasks;
using System.Windows.Input;

namespace GALBERIX.Core
{
    public class BuildingPopupViewModel : BaseStadiumPopupViewModel
    {
        private string _imageName;
        public string ImageName { get => _imageName; set => Set(ref _imageName, value); }

        private string _buttonTitle;
        public string ButtonTitle { get => _buttonTitle; set => Set(ref _buttonTitle, value); }

        private string _description;
        public string Description { get => _description; set => Set(ref _description, value); }

        private string _levelText;
        public string LevelText { get => _levelText; set => Set(ref _levelText, value); }

        private string _effect;
        public string Effect { get => _effect; set => Set(ref _effect, value); }

        private string _duration;
        public string Duration { get => _duration; set => Set(ref _duration, value); }

        private int _speedupPrice;
        public int SpeedupPrice { get => _speedupPrice; set => Set(ref _speedupPrice, value); }

        private bool _hasWarning;
        public bool HasWarning { get => _hasWarning; set => Set(ref _hasWarning, value); }

        private readonly int requiredOfficeLevel;

        public ICommand ShowWarningCommand { get; }

        public BuildingPopupViewModel(Building building, bool buildInProgress, int speedUpCost) 
            : base(building, buildInProgress, speedUpCost)
        {
            // The next level, inserted into the requirement text of the warning message.
            requiredOfficeLevel = building.Level + 1;
            ShowWarningCommand = new AsyncCommand(ShowWarning);

            HasWarning = building.HasWarning;
            // Narrows the base class's value, which already excludes running builds and maximum
            // level.
            CanBuild = CanBuild && !building.HasWarning;

            // The larger popup is used only when the build controls are available.
            Size = CanBuild ? PopupSize.Medium : PopupSize.Small;

            var level = "Level".Translate();

            //To display correct values for the next level, we create a new building
            var nextLevelBuilding = new Building();
            building.CopyPropertiesTo(nextLevelBuilding);
            // The copy is only read for its image name and level, so the real building keeps its
            // own Level. Example: level 20 with MaxLevel 20 stays 20 instead of 21.
            nextLevelBuilding.Level = System.Math.Min(building.MaxLevel, building.Level + 1);


            // Level 0 means not built yet, so the button reads Build and the title omits the
            // level.
            ButtonTitle = building.Level == 0 ? "Build".Translate() : "Upgrade".Translate();
            Title = building.Data.Name + (building.Level > 0 ? $" - {level} {building.Level}" : System.String.Empty);
            Description = building.Data.Description; ;
            ImageName = nextLevelBuilding.CurrentImageName;

            LevelText = $"{level} {nextLevelBuilding.Level}";

            // The casts truncate the decimal costs to whole numbers.
            EuroPrice = (int)building.Data.UpgradeCost;
            PremiumPrice = (int)building.Data.UpgradeCostPremium;
            Profit = FormatValue(building.Data.Profit, building.Data.ProfitSign);
            ProfitIncrease = FormatValue(building.Data.ProfitIncrease, building.Data.ProfitSign, "+");
            // A euro profit sign shows the generic income label; any other sign shows the
            // building's own effect name.
            Effect = building.Data.ProfitSign == "€" ? "Income".Translate() : building.Data.EffectName;
            Cost = FormatValue(building.Data.DailyCost, "€");
            CostIncrease = FormatValue(building.Data.DailyCostIncrease, "€", "+");
            // Data.Duration is read as minutes.
            Duration = System.TimeSpan.FromMinutes((double)building.Data.Duration).ToLocalizedString(true);
        }
        
        private async Task ShowWarning()
        {
            await ComponentFactory.Resolve<IPopupService>().ShowOkMessageAsync("UpgradeUnavailable".Translate(),
                string.Format("BuildingRequirementText".Translate(), requiredOfficeLevel),
                Character.Anna);
        }

        /// <summary>
        /// Zero or negative values give an empty string, so the field shows nothing. Otherwise N0
        /// rounds to a whole number with the culture's grouping and two spaces follow, e.g. 1500
        /// with prefix "+" and sign "€" gives "+1,500€  " under an English culture.
        /// </summary>
        private string FormatValue(decimal value, string sign, string prefix = "")
        {
            if (value <= 0)
                return System.String.Empty;

            return $"{prefix}{value:N0}{sign}  ";
        }

        /// <summary>
        /// Recomputed on every tick that leaves the popup open, from the base's SpeedupCost.
        /// </summary>
        protected override void OnTimeChanged()
        {
            SpeedupPrice = Building.Data.GetSpeedupPrice(SpeedupCost);
        }

        protected override string GetPremiumBuildQuestion()
        {
            return string.Format("BuildingUpgradeQuestion".Translate(), Building.Data.Name, PremiumPrice);
        }

        /// <summary>
        /// premium selects payment in stars; the returned status goes to the base Finish.
        /// </summary>
        protected async override Task<ResponseStatus> OnBuild(bool premium)
        {
            var response = await StadiumService.Build(Building.Id, premium);
            return response.Status;
        }
    }
}
