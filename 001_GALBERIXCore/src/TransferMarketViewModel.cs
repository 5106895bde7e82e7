using System.Windows.Input;

namespace GALBERIX.Core
{
    /// <summary>
    /// The transfer market's search screen.
    /// </summary>
    public class TransferMarketViewModel : BaseViewModel
    {
        private TransfermarketSearchSettings _loadedSettings;

        /// <summary>
        /// The search settings the screen starts from; null means the screen's defaults.
        /// </summary>
        public TransfermarketSearchSettings LoadedSettings { get => _loadedSettings; set => Set(ref _loadedSettings, value); }

        public ICommand ResetCommand { get; }

        public TransferMarketViewModel()
        {
            ResetCommand = new Command(Reset);
        }

        private void Reset()
        {
            LoadedSettings = null;
        }
    }
}
