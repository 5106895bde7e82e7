/*
 * Records a stadium's state for one building property, keyed by stadium, building and property
 * IDs: the current value, an optional new value, build start and end strings, utilization,
 * earnings of the last matchday and the effect at the current and next value. Default values are
 * dropped on write.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json.Member
{
    [DataContract]
    public class JsonStadiumBuildingPropertyValue : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid ID { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public Guid StadiumID { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public Guid StadiumBuildingID { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public Guid StadiumBuildingPropertyID { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public int CurrentValue { set; get; }

        /// <summary>
        /// NewValue is nullable, so null is omitted while 0 is sent; a CurrentValue of 0 is
        /// dropped.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public int? NewValue { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public String BuildStart { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public String BuildEnd { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public int Utilization { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public long EarningsLastMatchday { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public decimal EffectCurrentValue { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public decimal EffectNextValue { set; get; }
    }
}
