/*
 * A ladder as the backend returns it: its id, end date and team rows, each left out of the
 * serialized data while at its default value.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class LadderResponse : ResponseObject
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid LadderId { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string EndDate { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public List<LadderTeamData> Teams { get; set; }
    }
}
