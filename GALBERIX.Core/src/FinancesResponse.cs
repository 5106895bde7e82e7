/*
 * Answer holding today's and yesterday's bookings as FinanceData lists, with a Today and a
 * Yesterday string beside them; every member is optional in the message.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class FinancesResponse : ResponseObject
    {
        [DataMember(EmitDefaultValue = false)]
        public string Today { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Yesterday { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<FinanceData> Todays { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<FinanceData> Yesterdays { get; set; }
    }
}
