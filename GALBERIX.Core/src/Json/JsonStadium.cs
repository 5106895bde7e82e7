/*
 * Groups a team's stadium, its buildings, their properties and property values, and two price
 * lists into one data contract, with every empty member omitted.
 */
using GALBERIX.Core.Json.Member;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json
{
    [DataContract]
    public class JsonStadium : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid TeamID { get; set; }

        /// <summary>
        /// The Member prefix is required here, because JsonStadium alone names this class.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Member.JsonStadium Stadium { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<JsonStadiumBuilding> StadiumBuildings { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<JsonStadiumBuildingProperty> StadiumBuildingProperties { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<JsonStadiumBuildingPropertyValue> StadiumBuildingPropertyValues { get; set; }

        /// <summary>
        /// Only a true value is written; when the flag is absent it reads back as false.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool ForceReload { get; set; }

        /// <summary>
        /// CurrentBuildingsInfo and UpgradeBuildingsInfo use the same element type,
        /// JsonBuildingPriceCosts, so their entries have the same shape.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public List<JsonBuildingPriceCosts> CurrentBuildingsInfo { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<JsonBuildingPriceCosts> UpgradeBuildingsInfo { get; set; }
    }
}
