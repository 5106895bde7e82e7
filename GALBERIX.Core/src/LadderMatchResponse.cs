/*
 * Answer carrying a LadderMatchReport and a Stamina value that is sent as a string.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class LadderMatchResponse : ResponseObject
    {
        [DataMember(EmitDefaultValue = false)]
        public LadderMatchReport MatchReport { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Stamina { get; set; }
    }
}
