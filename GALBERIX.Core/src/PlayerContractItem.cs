/*
 * One player's contract: its end, salary and what extending it costs in money (BudgetCost) or stars (PremiumCost).
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class PlayerContractItem
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid PlayerID { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string PlayerName { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string EndDate { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public decimal Salary { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public long MarketValue { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int BudgetCost { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int PremiumCost { get; set; }
    }
}
