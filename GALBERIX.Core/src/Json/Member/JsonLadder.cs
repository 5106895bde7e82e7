/*
 * Describes one ladder for serialization: identity, country, name, average strength, start and end
 * dates as strings, seat capacity and occupancy, and a set of reward amounts. The rewards come in
 * three kinds, Coins, MediPacks and PremiumDays. Each kind has an unsuffixed field plus fields
 * numbered 2 to 5, which gives five amounts per kind.
 */
using System;
using System.Runtime.Serialization;
using GALBERIX.Core.Json.Member;

namespace GALBERIX.Core.Json.Member
{
    [DataContract]
    public class JsonLadder : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid ID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Guid CountryID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public String Name { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public decimal AverageStrength { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public String StartDate { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public String EndDate { get; set; }

        /// <summary>
        /// MaxSeats and CurrentSeats are carried as sent; nothing in this class compares them, and
        /// a zero in either is left out of the output.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int MaxSeats { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int CurrentSeats { get; set; }

        /// <summary>
        /// Int32 is the same type as int; any amount set to 0 is omitted, so a receiver sees a
        /// missing reward as 0.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public Int32 Coins { get; set; }
        
        [DataMember(EmitDefaultValue = false)]
        public Int32 MediPacks { get; set; }
        
        [DataMember(EmitDefaultValue = false)]
        public Int32 PremiumDays { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Int32 Coins2 { get; set; }
        
        [DataMember(EmitDefaultValue = false)]
        public Int32 Coins3 { get; set; }
        
        [DataMember(EmitDefaultValue = false)]
        public Int32 Coins4 { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Int32 Coins5 { get; set; }
        
        [DataMember(EmitDefaultValue = false)]
        public Int32 MediPacks2 { get; set; }
        
        [DataMember(EmitDefaultValue = false)]
        public Int32 MediPacks3 { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Int32 MediPacks4 { get; set; }
        
        [DataMember(EmitDefaultValue = false)]
        public Int32 MediPacks5 { get; set; }
        
        [DataMember(EmitDefaultValue = false)]
        public Int32 PremiumDays2 { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Int32 PremiumDays3 { get; set; }
        
        [DataMember(EmitDefaultValue = false)]
        public Int32 PremiumDays4 { get; set; }
        
        [DataMember(EmitDefaultValue = false)]
        public Int32 PremiumDays5 { get; set; }
    }
}
