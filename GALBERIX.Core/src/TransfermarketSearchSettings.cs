/*
 * Holds transfer market search filters: a list of min/max slider values keyed by search property,
 * a limit flag and a position index. The Selected properties look up the slider for age, strength,
 * talent or skill and return its bounds. They return 0 when the list is null or has no slider for
 * that property.
 */
using System.Collections.Generic;

namespace GALBERIX.Core
{
    public class TransfermarketSearchSettings
    {
        public List<TransferMarketSearchPropertySliderValue> SlidersValues { get; set; }
        public bool SetLimit { get; set; }
        public int PositionIndex { get; set; }

        public int SelectedAgeMin => Slider(TransferMarketSearchProperty.Age)?.SelectedMinValue ?? 0;
        public int SelectedAgeMax => Slider(TransferMarketSearchProperty.Age)?.SelectedMaxValue ?? 0;
        public int SelectedStrengthMin => Slider(TransferMarketSearchProperty.Strength)?.SelectedMinValue ?? 0;
        public int SelectedStrengthMax => Slider(TransferMarketSearchProperty.Strength)?.SelectedMaxValue ?? 0;
        public int SelectedTalentMin => Slider(TransferMarketSearchProperty.Talent)?.SelectedMinValue ?? 0;
        public int SelectedTalentMax => Slider(TransferMarketSearchProperty.Talent)?.SelectedMaxValue ?? 0;
        public int SelectedSkillMin => Slider(TransferMarketSearchProperty.Skill)?.SelectedMinValue ?? 0;
        public int SelectedSkillMax => Slider(TransferMarketSearchProperty.Skill)?.SelectedMaxValue ?? 0;

        /// <summary>
        /// Find returns the first match, so if a property appears more than once only its first
        /// slider is used.
        /// </summary>
        TransferMarketSearchPropertySliderValue Slider(TransferMarketSearchProperty property) => SlidersValues?.Find(x => x.SearchProperty == property);
    }

    /// <summary>
    /// Bounds the user chose on one slider, tagged with the property it filters.
    /// </summary>
    public class TransferMarketSearchPropertySliderValue
    {
        public TransferMarketSearchProperty SearchProperty { get; set; }
        public int SelectedMinValue { get; set; }
        public int SelectedMaxValue { get; set; }
    }
}
