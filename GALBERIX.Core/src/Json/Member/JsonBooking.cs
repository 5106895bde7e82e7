/*
 * Describes one booking of a team in a season, linked to a booking type by id, with text, an
 * amount, a date string and an optional matchday.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json.Member
{
    [DataContract]
    public class JsonBooking : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid ID { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public Guid BookingTypeID { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public Guid SeasonID { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public Guid TeamID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Description { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Extra { get; set; }

        /// <summary>
        /// A plain decimal, so a Value of 0 is omitted and reads back as 0.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public decimal Value { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string Date { get; set; }

        /// <summary>
        /// Nullable, so null is omitted, but matchday 0 is still written because only null is the
        /// default.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int? Matchday { get; set; }
    }
}
