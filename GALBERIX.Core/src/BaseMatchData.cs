/*
 * Shared match fields: an id, the date as a string, home and away names and logos, and a MyTeam
 * number, each omitted from the payload when it holds its default.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class BaseMatchData
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid Id { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Date { get; set; }
        /// <summary>
        /// Recomputed through ParseToDate on every read; it has no DataMember, so it is not part of
        /// the contract.
        /// </summary>
        public DateTime DateValue => Date.ParseToDate();

        [DataMember(EmitDefaultValue = false)]
        public string HomeLogo { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string AwayLogo { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string HomeName { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string AwayName { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int MyTeam { get; set; }
    }
}
