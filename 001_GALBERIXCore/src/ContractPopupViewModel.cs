namespace GALBERIX.Core
{
    /// <summary>
    /// Offers to extend contracts for stars (closes with Done) or for money (closes with Canceled).
    /// </summary>
    public class ContractPopupViewModel : MessagePopupViewModel
    {
        private string _extendContractButtonTitle;
        private int _premiumPriceValue;
        private int _priceValue;

        public string ExtendContractButtonTitle { get => _extendContractButtonTitle; set => Set(ref _extendContractButtonTitle, value); }

        public int PremiumPriceValue { get => _premiumPriceValue; set => Set(ref _premiumPriceValue, value); }

        public int PriceValue { get => _priceValue; set => Set(ref _priceValue, value); }
    }
}
