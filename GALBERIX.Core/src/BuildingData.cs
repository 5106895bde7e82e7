/*
 * A building of the stadium. BuildEnd is when its construction ends; TotalBuildSeconds how long the whole construction takes.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    /// <summary>
    /// Because of EmitDefaultValue false, members holding zero, false, null or an empty Guid are
    /// left out when serialized, and the reader sees their defaults.
    /// </summary>
    [Serializable]
    [DataContract]
    public class BuildingData
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid Id { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Name { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Description { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string EffectName { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int CurrentValue { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int NewValue { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int MaxValue { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int Capacity { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool IsUnderConstruction { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool HasWarning { get; set; }
        /// <summary>
        /// Kept as text. BuildEndValue parses it again on every read.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string BuildEnd { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public double TotalBuildSeconds { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public long Earnings { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public decimal Duration { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public decimal UpgradeCost { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public decimal UpgradeCostPremium { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public decimal Profit { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public decimal ProfitIncrease { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string ProfitSign { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public decimal DailyCost { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public decimal DailyCostIncrease { get; set; }

        /// <summary>
        /// Compared with DateTime.UtcNow in GetSpeedupPrice.
        /// </summary>
        public DateTime BuildEndValue => BuildEnd.ParseToDate();

        /// <summary>
        /// The stars that finish the construction at once: the cost per started hour still to build,
        /// times those hours; nothing when it is not under construction or already done.
        /// </summary>
        public int GetSpeedupPrice(int costPerHour)
        {
            if (!IsUnderConstruction)
                return 0;

            // Negative once the end has passed, which the next check turns into 0.
            double hoursLeft = (BuildEndValue - DateTime.UtcNow).TotalHours;
            if (hoursLeft <= 0)
                return 0;

            // Ceiling counts a started hour as a whole one. For example, 2.1 hours left at 10 per
            // hour gives 3 * 10 = 30.
            return (int)Math.Ceiling(hoursLeft) * costPerHour;
        }
    }
}
