/*
 * Player contract details: the player id, a premium renewal flag and an integer salary, unlike the
 * decimal salary in PlayerContractRequest.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{

    [DataContract]
    public class PlayerContractInfo : ServiceObject
    {

        [DataMember(EmitDefaultValue = false)]
        public bool PremiumRenewal { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Guid PlayerID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int Salary { get; set; }

    }

}
