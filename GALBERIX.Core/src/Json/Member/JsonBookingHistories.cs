/*
 * Wraps a list of booking history entries, each carrying an id, a team id, a date string and an
 * amount.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json.Member
{
    [DataContract]
    public class JsonBookingHistories : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public List<JsonBookingHistory> BookingHistories { get; set; }
    }

    /// <summary>
    /// JsonBookingHistory keeps only the id, team, date and value of a booking. A zero Value is
    /// omitted on write.
    /// </summary>
    [DataContract]
    public class JsonBookingHistory : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid ID { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public Guid TeamID { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Date { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public decimal Value { get; set; }
    }
}
