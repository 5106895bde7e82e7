using System.Collections.Generic;

namespace GALBERIX.Core
{
    public class TransfermarketSearchSettings
    {
        public List<TransferMarketSearchPropertySliderValue> SlidersValues { get; set; }
        public bool SetLimit { get; set; }
        public int PositionIndex { get; set; }
    }

    public class TransferMarketSearchPropertySliderValue
    {
        public TransferMarketSearchProperty SearchProperty { get; set; }
        public int SelectedMinValue { get; set; }
        public int SelectedMaxValue { get; set; }
    }
}
