/*
 * A player of a squad, as the backend sends it. Skills holds the skill values in the order of Skill.GetAllSkills().
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GALBERIX.Core
{
    /// <summary>
    /// Extends PlayerData with squad details: shirt, cards, injury, sale price, transfermarket
    /// limits and the skill values.
    /// </summary>
    [Serializable]
    [DataContract]
    public class SquadPlayerData : PlayerData
    {
        [DataMember(EmitDefaultValue = false)]
        public int Shirt { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string ShirtName { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public string Origin { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int YellowCards { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool HasRedCard { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public int Injured { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool IsForSale { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool IsUpgraded { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public bool HasContract { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public decimal Salary { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public long MarketValue { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public decimal SellPrice { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public decimal TransfermarketFee { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public decimal TransfermarketMinOffer { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public decimal TransfermarketMaxOffer { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public double TransfermarketMaxHours { get; set; }
        [DataMember(EmitDefaultValue = false)]
        public double SliderMaxUpgradeStrength { get; set; }
        /// <summary>
        /// Indexed like the fourteen names of Skill.GetAllSkills. A null array is not serialized,
        /// and it makes GetSkillDetails return an empty list.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public decimal[] Skills { get; set; }

        /// <summary>
        /// One bar per skill, the player's main skill marked; empty when the backend sent no skills.
        /// </summary>
        public List<SkillProgressData> GetSkillDetails()
        {
            // Fetched before the null check, so every call translates all fourteen skill keys
            // anew.
            var names = Skill.GetAllSkills();
            var details = new List<SkillProgressData>();
            if (Skills == null)
                return details;

            // An index that falls outside the loop's range marks no bar as main, because the
            // comparison below then never matches.
            int mainSkill = GetMainSkillIndex();
            // Stops at the shorter of the two arrays: twelve values against fourteen names give
            // twelve bars, and any values past the fourteenth are dropped.
            for (int i = 0; i < Skills.Length && i < names.Length; i++)
            {
                // A fixed 100 is passed as the third argument, and the last argument is true for
                // at most one bar, the one whose index equals mainSkill.
                details.Add(new SkillProgressData(names[i], Skills[i], 100, i == mainSkill));
            }
            return details;
        }
    }
}
