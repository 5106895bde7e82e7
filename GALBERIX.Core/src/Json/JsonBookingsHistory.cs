/*
 * Holds two series of date and value points, earnings and spendings, each as a list of Data.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json
{
    [DataContract]
    public class JsonBookingsHistory : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public List<Data> Earnings { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public List<Data> Spendings { get; set; }
    }

    /// <summary>
    /// Data carries no serialization attributes of its own, and its Date is kept as an unparsed
    /// string.
    /// </summary>
    public class Data
    {
        public string Date { get; set; }
        public decimal Value { get; set; }
    }
}
