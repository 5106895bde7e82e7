/*
 * Answer listing FinanceHistoryData entries, one per day of the finance history; a null list is
 * omitted.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class FinanceHistoryResponse : ResponseObject
    {
        [DataMember(EmitDefaultValue = false)]
        public List<FinanceHistoryData> FinanceHistory { get; set; }
    }
}
