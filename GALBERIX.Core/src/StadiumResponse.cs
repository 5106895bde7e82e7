/*
 * The stadium's state: its name, its buildings, the grass quality, and the costs to renew the
 * grass, rename and speed up. Visitor and earnings figures come three times each, for the last
 * match, as an average and as a total, with visitors as int and earnings as long. Every member is
 * left out while null or 0, so zero figures are not sent and read back as 0.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class StadiumResponse : ResponseObject
    {
        [DataMember(EmitDefaultValue = false)]
        public string Name { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<BuildingData> Buildings { get; set; }
        /// <summary>
        /// GrassQuality is a decimal, unlike the whole-number costs that follow.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public decimal GrassQuality { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int RenewGrassCost { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int ChangeNameCost { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int SpeedupCost { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int VisitorsLastMatch { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int VisitorsAverage { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int VisitorsTotal { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public long EarningsLastMatch { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public long EarningsAverage { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public long EarningsTotal { get; set; }
    }
}
