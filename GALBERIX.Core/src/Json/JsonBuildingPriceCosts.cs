/*
 * Identifies one building in one stadium and reports its upgrade cost, its daily cost and its
 * match-day income.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json
{
    [DataContract]
    public class JsonBuildingPriceCosts : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid StadiumID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Guid BuildingID { get; set; }

        /// <summary>
        /// With EmitDefaultValue false, a cost or income of zero is dropped from the output, and so
        /// is an empty Guid for either ID.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public decimal UpgradeCost { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public decimal DailyCost { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public decimal MatchDayIncome { get; set; }
    }
}
