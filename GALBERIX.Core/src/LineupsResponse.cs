/*
 * The line-up list's response; LineupInfoViewModel treats a missing list as empty.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class LineupsResponse : ResponseObject
    {
        [DataMember(EmitDefaultValue = false)]
        public List<NewLineupStatusData> Lineups { get; set; }
    }
}
