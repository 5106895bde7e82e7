/*
 * A request naming an id, as its IdRequest base holds it, plus whether the match is a friendly.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class LineupRequest : IdRequest
    {
        [DataMember(EmitDefaultValue = false)]
        public bool Friendly { get; set; }
    }
}
