/*
 * Holds one kind of stadium place for the stadium popup: its current count, pending change, step
 * size, prices, and income and cost per place. The constructor copies these values from a
 * BuildingData; with null, every value stays zero and BuildingData stays null.
 */
namespace GALBERIX.Core
{
    public class StadiumPlaces
    {
        public BuildingData BuildingData { get; }

        public string Name { get; set; }
        public int Count { get; set; }
        public int MaxCount { get; set; }
        public int Increase { get; set; }
        public int Capacity { get; set; }
        public decimal Price { get; set; }
        public decimal PricePremium { get; set; }

        public decimal Income { get; set; }
        public decimal Outcome { get; set; }

        public decimal Time { get; set; }

        public int SpeedupPrice { get; set; }

        /// <summary>
        /// The upper bound is the larger of Count and MaxCount. Example: Count 100, MaxCount 150,
        /// Increase 50 gives Current 150, which is not below 150, so increasing is disabled.
        /// </summary>
        public bool IsIncreaseEnabled => Current < System.Math.Max(Count, MaxCount);
        public bool IsDecreaseEnabled => Current > 10;

        /// <summary>
        /// The count after the pending change; Increase is negative for removals.
        /// </summary>
        public int Current => Count + Increase;

        /// <summary>
        /// While the place is under construction, this shows the change already running (NewValue
        /// minus CurrentValue) instead of the pending Increase.
        /// </summary>
        public string IncreaseText => BuildingData != null && BuildingData.IsUnderConstruction ? (BuildingData.NewValue - BuildingData.CurrentValue).ToSignedString() : Increase.ToSignedString();

        public string Duration
        {
            get
            {
                // Time is minutes per place, scaled by the size of the change in either direction:
                // Increase -20 with Time 0.5 gives 10 minutes.
                var duration = System.TimeSpan.FromMinutes((double)(System.Math.Abs(Increase) * Time));

                if (duration == System.TimeSpan.Zero)
                    return string.Empty;

                return duration.ToLocalizedString(true);
            }
        }

        public StadiumPlaces(BuildingData buildingData)
        {
            BuildingData = buildingData;

            if (buildingData != null)
            {
                Name = buildingData.Name;
                Count = buildingData.CurrentValue;
                MaxCount = buildingData.MaxValue;
                Capacity = buildingData.Capacity;
                Income = buildingData.Profit;
                Outcome = buildingData.DailyCost;
                Price = buildingData.UpgradeCost;
                PricePremium = buildingData.UpgradeCostPremium;
                Time = buildingData.Duration;
            }
        }
    }
}
