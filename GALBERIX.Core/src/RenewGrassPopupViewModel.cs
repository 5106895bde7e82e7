/*
 * Runs a popup where the user pays to renew the stadium grass. RenewCommand is enabled only while
 * Quality is below 100. It takes the money after a confirmation prompt, asks the stadium service
 * to renew, and on success shows full quality and a zero price.
 */
using System.Threading.Tasks;

namespace GALBERIX.Core
{
    public class RenewGrassPopupViewModel : BasePopupViewModel
    {
        private decimal _quality;
        /// <summary>
        /// Raising CanExecuteChanged here is what enables or disables the renew button when Quality
        /// reaches or leaves 100.
        /// </summary>
        public decimal Quality { get => _quality; set { Set(ref _quality, value); RenewCommand.RaiseCanExecuteChanged(); } }

        private string _imageName;
        public string ImageName { get => _imageName; set => Set(ref _imageName, value); }

        private int _price;
        public int Price { get => _price; set => Set(ref _price, value); }

        public AsyncCommand RenewCommand { get; }

        public RenewGrassPopupViewModel()
        {
            RenewCommand = new AsyncCommand(RenewGrass, () => Quality < 100);
            Title = "StadiumRenewGrass".Translate();
        }

        private async Task RenewGrass()
        {
            var payResult = await ResourceService.Current.SpentMoney(
                Price,
                "StadiumRenewGrass".Translate(),
                string.Format("StadiumRenewGrassQuestion".Translate(), Price),
                Character.Coach);

            // A declined or failed payment leaves quality and price unchanged.
            if (!payResult)
                return;

            var renewResponse = await ComponentFactory.Resolve<INewStadiumService>().RenewGrass();
            if (renewResponse.Status == ResponseStatus.OK)
            {
                // Setting Quality to 100 also disables RenewCommand through its setter.
                Quality = 100;
                Price = 0;
                return;
            }

            //if unable to renew grass, update resources
            await ResourceService.Current.UpdateAsync();
        }
    }
}
