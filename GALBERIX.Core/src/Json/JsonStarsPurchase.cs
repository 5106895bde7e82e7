/*
 * Holds a star purchase as a count, an integer buying type and an extra string. A zero count or
 * type is left out of the output.
 */
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json
{
    [DataContract]
    public class JsonStarsPurchase : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public int Stars { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int BuyingType { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Extra { get; set; }
    }
}
