/*
 * Holds the last sale date as text and also exposes it in parsed form.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json
{
    [DataContract]
    public class JsonDates : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public string LastSaleDate { get; set; }

        /// <summary>
        /// Excluded from serialization, this value is parsed anew through ParseToDate on every
        /// read.
        /// </summary>
        [IgnoreDataMember]
        public DateTime LastSaleDateValue => LastSaleDate.ParseToDate();
    }
}
