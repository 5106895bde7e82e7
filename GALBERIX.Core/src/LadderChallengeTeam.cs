/*
 * One side of a ladder challenge as the match preview shows it.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    /// <summary>
    /// Strength is a decimal, while Name, Logo, Trikot, Scheme and Tactics are all sent as strings;
    /// any null string is omitted from the serialized message.
    /// </summary>
    [Serializable]
    [DataContract]
    public class LadderChallengeTeam
    {
        [DataMember(EmitDefaultValue = false)]
        public string Name { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Logo { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Trikot { get; set; }
        /// <summary>
        /// A Strength of 0 is omitted and reads back as 0.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public decimal Strength { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Scheme { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Tactics { get; set; }
    }
}
