/*
 * Asks for scouting by Position and Price, both int; a 0 in either is not sent.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class ScoutingRequest : RequestObject
    {
        [DataMember(EmitDefaultValue = false)]
        public int Position { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int Price { get; set; }
    }
}
