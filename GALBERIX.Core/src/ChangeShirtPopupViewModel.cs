namespace GALBERIX.Core
{
    /// <summary>
    /// Picks a new shirt number for a player, shown on the squad's shirt.
    /// </summary>
    public class ChangeShirtPopupViewModel : MessagePopupViewModel
    {
        private int _priceValue;
        private string _shirt;
        private int _selectedNumber;

        public int PriceValue { get => _priceValue; set => Set(ref _priceValue, value); }

        public string Shirt { get => _shirt; set => Set(ref _shirt, value); }

        public int SelectedNumber { get => _selectedNumber; set => Set(ref _selectedNumber, value); }

        public ChangeShirtPopupViewModel(string playerName)
        {
            Title = playerName;
            ConfirmButtonTitle = "Change".Translate();
        }

        /// <summary>The squad pays the new number in stars.</summary>
        public bool IsButtonPremium => true;
    }
}
