/*
 * Request naming a player, with a premium renewal flag and a decimal salary. Default values such
 * as false or zero are not sent.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{

    [DataContract]
    public class PlayerContractRequest : RequestObject
    {

        [DataMember(EmitDefaultValue = false)]
        public bool PremiumRenewal { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Guid PlayerID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public decimal Salary { get; set; }

    }

}
