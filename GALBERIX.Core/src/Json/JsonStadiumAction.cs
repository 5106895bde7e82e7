/*
 * Describes a stadium change as a name, a coin amount and a list of property id and new value
 * pairs.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json
{
    [DataContract]
    public class JsonStadiumAction : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public List<StadiumActionDetail> StadiumProperties { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string StadiumName { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int Coins { get; set; }
    }
    /// <summary>
    /// Unlike the outer contract, this class does not derive from ServiceObject. A NewValue of 0 is
    /// omitted on write and reads back as 0.
    /// </summary>
    [DataContract]
    public class StadiumActionDetail
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid StadiumBuildingPropertyID { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int NewValue { get; set; }
    }
}
