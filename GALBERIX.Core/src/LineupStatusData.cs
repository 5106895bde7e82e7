/*
 * A response carrying an array of match statuses, left out of serialized data when null.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class LineupStatusData : ResponseObject
    {
        [DataMember(EmitDefaultValue = false)]
        public MatchStatusData[] Matches { get; set; }
    }
}
