using System.Collections.Generic;

namespace GALBERIX.Core
{
    /// <summary>
    /// Picks a new country of origin for a player.
    /// </summary>
    public class ChangeOriginPopupViewModel : MessagePopupViewModel
    {
        private int _priceValue;
        private List<CountryData> _countries;
        private CountryData _selectedOrigin;

        public int PriceValue { get => _priceValue; set => Set(ref _priceValue, value); }

        public List<CountryData> Countries { get => _countries; set => Set(ref _countries, value); }

        public CountryData SelectedOrigin { get => _selectedOrigin; set => Set(ref _selectedOrigin, value); }

        /// <summary>The squad pays the new origin in stars.</summary>
        public bool IsButtonPremium => true;

        public ChangeOriginPopupViewModel()
        {
            ConfirmButtonTitle = "Change".Translate();
        }
    }
}
