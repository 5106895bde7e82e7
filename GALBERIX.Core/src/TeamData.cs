/*
 * A club as the compare popup and the club screen show it.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    /// <summary>
    /// A member is written only when it differs from its default, so a club with zero fans, matches
    /// or win rate arrives without those fields and reads back as 0; zero and absent look the same.
    /// </summary>
    [Serializable]
    [DataContract]
    public class TeamData
    {
        [DataMember(EmitDefaultValue = false)]
        public string Name { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Logo { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Country { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string CountryName { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string LeagueName { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string HomeTrikot { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string AwayTrikot { get; set; }
        /// <summary>
        /// Strength and Mood are decimals, so fractions survive serialization, while WinRate, an
        /// int, travels as a whole number only.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public decimal Strength { get; set; }
        /// <summary>
        /// A long, so market values above int's limit of about 2.1 billion fit.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public long MarketValue { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public decimal Mood { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string TeamMood { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int Members { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int Fans { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int Matches { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int WinRate { get; set; }
        /// <summary>
        /// The nested UserData; when it is null, the element is left out of the serialized club.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public UserData UserData { get; set; }
    }
}
