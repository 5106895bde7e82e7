/*
 * Holds an offer's current and previous values and derives their percentage change.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [DataContract]
    [Serializable]
    public class OfferData
    {
        [DataMember(EmitDefaultValue = false)]
        public long Current { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public long Previous { get; set; }

        public decimal Change
        {
            get
            {
                // A Previous of zero or less yields 0, so the division below never divides by
                // zero.
                if (this.Previous <= 0) return 0;

                // Decimal division keeps the fraction: going from 200 to 250 gives 50 / 200 * 100
                // = 25.
                return (this.Current - this.Previous) / (decimal)this.Previous * 100;
            }
        }
    }
}
