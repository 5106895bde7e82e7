/*
 * A range from Min to Max; either bound at 0 is not serialized and reads back as 0.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class SearchCriteria
    {
        [DataMember(EmitDefaultValue = false)]
        public int Min { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int Max { get; set; }
    }
}
