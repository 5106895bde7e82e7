/*
 * User profile for the help desk. It holds the manager, club and league names, the user id and
 * level, the creation date as a string, and two purchase figures.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    [Serializable]
    [DataContract]
    public class HelpshiftUserResponse : ResponseObject
    {
        [DataMember(EmitDefaultValue = false)]
        public string ManagerName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public Guid UserId { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string ClubName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string LeagueName { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int UserLevel { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public string CreationDate { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int PurchasesAmount { get; set; }

        /// <summary>
        /// PurchasesLTV is a decimal, while PurchasesAmount is an int; either one is omitted from
        /// the message when it is zero.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public decimal PurchasesLTV { get; set; }
    }
}
