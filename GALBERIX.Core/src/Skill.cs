using System.Linq;

namespace GALBERIX.Core
{
    /// <summary>
    /// A player's skill as a bar of the player details.
    /// </summary>
    public class Skill
    {
        /// <summary>
        /// The skills in the order the backend sends skill values and training progress. The first
        /// four are the main skills, at the indices PlayerData.GetMainSkillIndex gives.
        /// </summary>
        private static readonly string[] SkillKeys =
        {
            "Skills#Defence",
            "Skills#Keeper",
            "Skills#Shots",
            "Skills#Playmaking",
            "Skills#BallControl",
            "Skills#Passing",
            "Skills#Duel",
            "Skills#OneOnOne",
            "Skills#Header",
            "Skills#Speed",
            "Skills#Flanks",
            "Skills#Cornerkick",
            "Skills#Freekick",
            "Skills#Penalty"
        };

        public string Name { get; set; }

        public decimal Value { get; set; }

        public bool IsMain { get; set; }

        public bool IsBonus { get; set; }

        /// <summary>
        /// The translated names of all skills, in the backend's order.
        /// </summary>
        public static string[] GetAllSkills()
        {
            return SkillKeys.Select(x => x.Translate()).ToArray();
        }
    }
}
