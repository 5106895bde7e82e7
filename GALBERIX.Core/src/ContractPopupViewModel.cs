namespace GALBERIX.Core
{
    /// <summary>
    /// Offers to extend contracts for stars (closes with Done) or for money (closes with SubAction1).
    /// </summary>
    public class ContractPopupViewModel : MessagePopupViewModel
    {
        private string _extendContractButtonTitle;
        private int _premiumPriceValue;
        private int _priceValue;
        private bool _isInfo;

        public string ExtendContractButtonTitle { get => _extendContractButtonTitle; set => Set(ref _extendContractButtonTitle, value); }

        public int PremiumPriceValue { get => _premiumPriceValue; set => Set(ref _premiumPriceValue, value); }

        public int PriceValue { get => _priceValue; set => Set(ref _priceValue, value); }

        /// <summary>False: the popup offers the two priced extensions; its Ok button stays hidden.</summary>
        public bool IsInfo { get => _isInfo; set => Set(ref _isInfo, value); }
    }
}
