/*
 * Display records for skill rows. SkillProgressData holds a value against a maximum, with its text
 * and visibility derived from its fields. SkillTrainingData pairs a name with chart points.
 */
using System.Collections.Generic;

namespace GALBERIX.Core
{
    public class SkillProgressData
    {
        public string Name { get; set; }
        public decimal Value { get; set; }
        public decimal MaxValue { get; set; }
        public bool IsInt { get; set; }
        public bool IsHighlighted { get; set; }
        /// <summary>
        /// Formats with no decimals when IsInt is set and two decimals otherwise. For example, 7.25
        /// shows as "7" or as "7.25".
        /// </summary>
        public string Text { get => Value.ToString(IsInt ? "N0" : "N2"); }
        /// <summary>
        /// An empty or null name hides the row, so the parameterless constructor gives an invisible
        /// placeholder.
        /// </summary>
        public bool IsVisible { get => !string.IsNullOrEmpty(Name); }
        public TableCellColor Color { get; set; }

        public SkillProgressData()
        {
        }

        /// <summary>
        /// MaxValue defaults to 100. isMain takes precedence over isBonus when both are true. IsInt
        /// and IsHighlighted are not set here.
        /// </summary>
        public SkillProgressData(string name, decimal value, decimal maxValue = 100, bool isMain = false, bool isBonus = false)
        {
            Name = name;
            Value = value;
            MaxValue = maxValue;

            if (isMain == true)
            {
                Color = TableCellColor.Highlight;
            }
            else if (isBonus == true)
            {
                Color = TableCellColor.Accent;
            }
            else
            {
                Color = TableCellColor.Default;
            }
        }
    }

    public class SkillTrainingData
    {
        public string Name { get; set; }
        public List<ChartData> TrainingProgress { get; set; }

        public SkillTrainingData(string name, List<ChartData> trainingProgress)
        {
            Name = name;
            TrainingProgress = trainingProgress;
        }
    }
}
