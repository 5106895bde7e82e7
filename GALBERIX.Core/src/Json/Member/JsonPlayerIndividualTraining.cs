/*
 * Holds two data contracts: one player's individual training setting with skill, intensity,
 * current and target values, start and end dates and the last and total change, and a single dated
 * value point of a training history. Both drop default values on write, so a Skill or Intensity of
 * 0 is absent from the output rather than sent as 0.
 */
using System;
using System.Runtime.Serialization;

namespace GALBERIX.Core.Json.Member
{
    [DataContract]
    public class JsonPlayerIndividualTraining : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public Guid PlayerID { get; set; }

        [DataMember(EmitDefaultValue = false)]
        public int Skill { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public int Intensity { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public int CurrentSkill { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public int TargetSkill { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public String StartDate { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public String EndDate { set; get; }

        /// <summary>
        /// LastChange and TotalChange are decimals while the skill fields are ints, so fractional
        /// changes fit here.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public decimal LastChange { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public decimal TotalChange { set; get; }
    }

    [DataContract]
    public class JsonPlayerTrainingHistory : ServiceObject
    {
        [DataMember(EmitDefaultValue = false)]
        public String Date { set; get; }

        [DataMember(EmitDefaultValue = false)]
        public decimal Value { set; get; }
    }
}
