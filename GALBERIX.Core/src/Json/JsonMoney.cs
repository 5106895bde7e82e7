/*
 * Reports a decimal budget, a MediPacks count and a long Coins balance; each one is dropped when
 * it is zero.
 */
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json
{
    [DataContract]
    public class JsonMoney : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public decimal Budget { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int MediPacks { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public long Coins { get; set; }
    }
}
