/*
 * Bundles the cost and date settings into one contract, and drops either part from the output when
 * it is null.
 */
using GALBERIX.Core.Json.Member;
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json
{
    [DataContract]
    public class JsonSettings : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public JsonCosts Costs { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public JsonDates Dates { get; set; }
    }
}
