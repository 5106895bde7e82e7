/*
 * A request object carrying an array of match infos, left out when null.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class LineupStatusInfo : RequestObject
    {
        [DataMember(EmitDefaultValue = false)]
        public MatchInfo[] Matches { get; set; }
    }
}
