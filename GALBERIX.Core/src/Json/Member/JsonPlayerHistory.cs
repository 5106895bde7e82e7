/*
 * Describes one move of a player between two teams as a data contract: the player and both team
 * IDs with their names, a date range kept as strings, a transfer fee and a leaving reason. Default
 * values are not emitted, so a TransferFee of 0 or a null team name is absent from the output.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json.Member
{
    [DataContract]
    public class JsonPlayerHistory : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid ID { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public Guid PlayerID { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public Guid ToTeamID { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public String ToTeamName { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public Guid FromTeamID { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public String FromTeamName { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public String FromDate { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public String ToDate { set; get; }

        /// <summary>
        /// TransferFee is a whole-number long here, while the money values in JsonPlayer are
        /// decimals.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public long TransferFee { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public String LeavingReason { set; get; }
    }
}
