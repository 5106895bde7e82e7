/*
 * Returns booking entries together with the booking types they can refer to, as two separate
 * lists. A null list is omitted from the serialized form.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using GALBERIX.Core.Json.Member;

namespace GALBERIX.Core.Json
{
    [DataContract]
    public class JsonBookings : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)] public List<JsonBooking> Bookings { get; set; }
        [DataMember(EmitDefaultValue = false)] public List<JsonBookingType> BookingTypes { get; set; }
    }
}
