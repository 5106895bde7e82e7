/*
 * Describes a property of a stadium building, linked by StadiumBuildingID: display name and
 * OriginalName, price, earning and running costs as decimals, build time, order, Steps,
 * description, a HasLevels flag, an effect string and a MaxValue. Every member drops its default
 * value on write.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json.Member
{
    [DataContract]
    public class JsonStadiumBuildingProperty : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid ID { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public Guid StadiumBuildingID { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public String Name { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public String OriginalName { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public decimal Price { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public decimal Earning { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public decimal RunningCosts { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public int BuildTime { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public int Order { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public decimal Steps { set; get; }
        
        [DataMember(EmitDefaultValue = false)]
        public String Description { set; get; }

        /// <summary>
        /// HasLevels = false and MaxValue = 0 are both defaults, so they are absent from the output
        /// rather than sent explicitly.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool HasLevels { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public String Effect { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public long MaxValue { set; get; }
    }
}
