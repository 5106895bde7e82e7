/*
 * One day of the finance history: the day's income, outcome and the balance after it.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class FinanceHistoryData
    {
        [DataMember(EmitDefaultValue = false)]
        public DateTime Date { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public decimal Income { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public decimal Outcome { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public decimal Balance { get; set; }
    }
}
