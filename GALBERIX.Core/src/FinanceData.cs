/*
 * One booking in a day's finances: its type and description as text, its amount as an int Value,
 * and IsEarning marking it as income.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class FinanceData
    {
        [DataMember(EmitDefaultValue = false)]
        public string BookingType { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Description { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool IsEarning { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int Value { get; set; }
    }
}
