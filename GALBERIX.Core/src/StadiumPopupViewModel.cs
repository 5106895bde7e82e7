/*
 * Lets the user add or remove three kinds of stadium places and shows the effect before paying.
 * Each building subproperty becomes a StadiumPlaces keyed by its Id, and any of the three kinds
 * that is missing gets an empty entry. Increase and Decrease move a kind's pending Increase by its
 * capacity, then Refresh recomputes the totals, prices and button title. Building sends each
 * nonzero change as an order to StadiumService.BuildPlaces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace GALBERIX.Core
{
    public class StadiumPopupViewModel : BaseStadiumPopupViewModel
    {
        private readonly string _textBuild = "Build".Translate();
        private readonly string _textDestroy = "Deconstruct".Translate();

        private bool _isProfitIncreaseGood;
        public bool IsProfitIncreaseGood { get => _isProfitIncreaseGood; set => Set(ref _isProfitIncreaseGood, value); }

        private bool _isCostsIncreaseGood;
        public bool IsCostsIncreaseGood { get => _isCostsIncreaseGood; set => Set(ref _isCostsIncreaseGood, value); }

        private readonly Dictionary<Guid, StadiumPlaces> _places;

        public StadiumPlaces Stands => _places[Guids.Building_StadiumStands];
        public StadiumPlaces Seats => _places[Guids.Building_StadiumSeats];
        public StadiumPlaces Vips => _places[Guids.Building_StadiumVips];

        /// <summary>
        /// Deconstruct shows only when nothing is charged in euros and some change is pending, that
        /// is, when every pending change is a removal; otherwise the title is Build.
        /// </summary>
        public string BuildTitle
        {
            get
            {
                if (EuroPrice <= 0)
                {
                    if (_places.Values.Any(x => x.Increase != 0))
                        return _textDestroy;
                }

                return _textBuild;
            }
        }

        public ICommand IncreaseCommand { get; }
        public ICommand DecreaseCommand { get; }

        /// <summary>
        /// Subproperties must be non-null and have unique Ids, or the loop or Dictionary.Add
        /// throws. The title shows building.Level as the number of places.
        /// </summary>
        public StadiumPopupViewModel(string stadiumName, Building building, bool buildInProgress, int speedUpCost) : base(building, buildInProgress, speedUpCost)
        {
            IncreaseCommand = new Command<StadiumPlaces>(IncreaseCount);
            DecreaseCommand = new Command<StadiumPlaces>(DecreaseCount);

            Size = PopupSize.Medium;
            Title = string.Format("{0} ({1:N0} {2})", stadiumName, building.Level, "Places".Translate());

            _places = new Dictionary<Guid, StadiumPlaces>();
            foreach (var place in building.Subproperties)
                _places.Add(place.Id, new StadiumPlaces(place));

            //support for new stadiums
            CheckProperty(Guids.Building_StadiumStands);
            CheckProperty(Guids.Building_StadiumSeats);
            CheckProperty(Guids.Building_StadiumVips);

            // Sets the starting totals while every pending change is still zero.
            Refresh();
        }

        private void CheckProperty(Guid id)
        {
            if (!_places.ContainsKey(id))
                _places.Add(id, new StadiumPlaces(null));
        }

        /// <summary>
        /// Adds one capacity step, capped so that Count + Increase never passes MaxCount. Example:
        /// Count 100, MaxCount 150, Capacity 20, Increase 40 gives min(50, 60) = 50.
        /// </summary>
        private void IncreaseCount(StadiumPlaces places)
        {
            places.Increase = System.Math.Min(
                System.Math.Max(0, places.MaxCount - places.Count),
                places.Increase + places.Capacity);

            Refresh();
        }

        /// <summary>
        /// Removes one capacity step, but never more than all existing places. Example: Count 30,
        /// Capacity 20, Increase -20 gives max(-30, -40) = -30.
        /// </summary>
        private void DecreaseCount(StadiumPlaces places)
        {
            places.Increase = System.Math.Max(-places.Count, places.Increase - places.Capacity);
            Refresh();
        }

        /// <summary>
        /// Totals use Current and changes use Increase. Example: Income 5, Count 100, Increase 20
        /// adds 600 to Profit and 100 to ProfitIncrease.
        /// </summary>
        private void Refresh()
        {
            Profit = $"{_places.Values.Sum(x => x.Income * x.Current):N0}{"€"}";
            var totalProfitIncrease = _places.Values.Sum(x => x.Income * x.Increase);
            ProfitIncrease = totalProfitIncrease.ToSignedString("€");
            IsProfitIncreaseGood = totalProfitIncrease > 0;

            Cost = $"{_places.Values.Sum(x => x.Outcome * x.Current):N0}{"€"}";
            var totalCostsIncrease = _places.Values.Sum(x => x.Outcome * x.Increase);
            CostIncrease = totalCostsIncrease.ToSignedString("€");
            // A drop in costs counts as good, the opposite of profit.
            IsCostsIncreaseGood = totalCostsIncrease < 0;

            // Only additions are charged and removals add nothing, so when every change is a
            // removal EuroPrice is 0 and the base Build asks to confirm a deconstruction.
            EuroPrice = (int)_places.Values.Sum(x => Math.Max(0, x.Increase) * x.Price);
            PremiumPrice = (int)_places.Values.Sum(x => Math.Max(0, x.Increase) * x.PricePremium);

            // BuildTitle is computed, so its change has to be announced here.
            OnPropertyChanged(nameof(BuildTitle));

            // The StadiumPlaces objects change in place, so the view only sees new values through
            // these notifications.
            RaisePlacesPropertiesChanged();
        }

        private void RaisePlacesPropertiesChanged()
        {
            OnPropertyChanged(nameof(Stands));
            OnPropertyChanged(nameof(Seats));
            OnPropertyChanged(nameof(Vips));
        }

        protected override void OnTimeChanged()
        {
            // Entries created with null data are skipped and keep a zero speedup price.
            foreach (var place in _places.Values)
                if (place.BuildingData != null)
                    place.SpeedupPrice = place.BuildingData.GetSpeedupPrice(SpeedupCost);

            RaisePlacesPropertiesChanged();
        }

        protected override string GetPremiumBuildQuestion()
        {
            return string.Format("BuildingUpgradeStadiumQuestion".Translate(), PremiumPrice);
        }

        protected override async Task<ResponseStatus> OnBuild(bool premium)
        {
            var stadiumOrders = new List<StadiumPlacesOrder>();

            foreach (var id in _places.Keys)
            {
                var order = _places[id];
                if (order.Increase == 0)
                    continue;

                // Increase is sent as the order Count, so removals go out as negative counts.
                stadiumOrders.Add(new StadiumPlacesOrder { Id = id, Count = order.Increase });
            }

            var response = await StadiumService.BuildPlaces(stadiumOrders, premium);

            return response.Status;
        }
    }
}
