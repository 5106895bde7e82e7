using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    /// <summary>
    /// A training camp on offer, or the booked one.
    /// </summary>
    [Serializable]
    [DataContract]
    public class TrainingCampItem
    {
        [DataMember(EmitDefaultValue = false)]
        public string Identifier { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Name { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Image { get; set; }
        /// <summary>
        /// The text of the effect, with {0} for Power.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string EffectKey { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int Power { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int PriceEuro { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int PriceStars { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool IsBooked { get; set; }
        /// <summary>
        /// The end of the booked camp.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string EndDate { get; set; }
    }
}
