namespace GALBERIX.Core
{
    /// <summary>
    /// Asks for a text (a new name); the confirm button may cost stars (IsButtonPremium, PriceValue).
    /// </summary>
    public class EntryPopupViewModel : MessagePopupViewModel
    {
        private string _enteredText = string.Empty;
        private bool _isButtonPremium;
        private int _priceValue;

        public string EnteredText { get => _enteredText; set => Set(ref _enteredText, value); }

        public bool IsButtonPremium { get => _isButtonPremium; set => Set(ref _isButtonPremium, value); }

        public int PriceValue { get => _priceValue; set => Set(ref _priceValue, value); }
    }
}
