/*
 * Loads the player's owned and purchasable shirts and emblems from the shop service into four
 * bindable lists and attaches buy or use actions to each entry. Update fetches every category at
 * once. The buy and use paths call the shop service and then reload only the affected category
 * through UpdateEquipment, so the lists show the server's state after each action. The navigation
 * commands open the equipment screen on one of four tab indices: 0 for owned shirts, 1 for shirts
 * to buy, 2 for owned emblems and 3 for emblems to buy. IsBusy is raised around each server round
 * trip.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;

namespace GALBERIX.Core
{
    public class EquipmentViewModel : BaseViewModel
    {
        /// <summary>
        /// Each list is replaced as a whole on every reload rather than edited in place, so every
        /// change goes through its property setter.
        /// </summary>
        private List<EquipmentItem> _myShirts;
        private List<EquipmentItem> _shirts;
        private List<EquipmentItem> _myEmblems;
        private List<EquipmentItem> _emblems;

        private readonly IShopService _shopService;
        private readonly INavigationService _navigationService;

        public List<EquipmentItem> MyShirts { get => _myShirts; set => Set(ref _myShirts, value); }
        public List<EquipmentItem> Shirts { get => _shirts; set => Set(ref _shirts, value); }
        public List<EquipmentItem> MyEmblems { get => _myEmblems; set => Set(ref _myEmblems, value); }
        public List<EquipmentItem> Emblems { get => _emblems; set => Set(ref _emblems, value); }

        public ICommand GoToBuyShirtCommand { get; }
        public ICommand GoToMyShirtCommand { get; }
        public ICommand GoToBuyEmblemCommand { get; }
        public ICommand GoToMyEmblemCommand { get; }

        public EquipmentViewModel(IShopService shopService, INavigationService navigationService)
        {
            _shopService = shopService;
            _navigationService = navigationService;

            GoToBuyShirtCommand = new Command(NavigateToBuyShirts);
            GoToMyShirtCommand = new Command(NavigateToMyShirts);
            GoToBuyEmblemCommand = new Command(NavigateToBuyEmblems);
            GoToMyEmblemCommand = new Command(NavigateToMyEmblems);
        }

        public override async Task Update()
        {
            Title = "Equipment".Translate();
            IsBusy = true;

            await UpdateEquipment(EquipmentType.All);

            IsBusy = false;
        }

        /// <summary>
        /// Reassigns only the lists that belong to the requested type, and All reassigns both
        /// pairs. For example, after an emblem purchase the type is Emblem, so MyEmblems and
        /// Emblems are rebuilt and the shirt lists keep their current items. Owned shirts get no
        /// main button but do get home and away commands. Owned emblems get an Activate button with
        /// a cost multiplier of 0, and both emblem lists add the "_normal" suffix to the image
        /// name.
        /// </summary>
        private async Task UpdateEquipment(EquipmentType equipment)
        {
            EquipmentResponse response = await _shopService.GetEquipment(equipment);

            if (equipment == EquipmentType.Shirt || equipment == EquipmentType.All)
            {
                MyShirts = GetEquipment(response.MyShirts, "", "", 1, null, UseAsHome, UseAsAway);
                Shirts = GetEquipment(response.Shirts, "", "Buy".Translate(), 1, BuyShirt);
            }

            if (equipment == EquipmentType.Emblem || equipment == EquipmentType.All)
            {
                MyEmblems = GetEquipment(response.MyEmblems, "_normal", "Activate".Translate(), 0, UseEmblem);
                Emblems = GetEquipment(response.Emblems, "_normal", "Buy".Translate(), 1, BuyEmblem);
            }
        }

        /// <summary>
        /// Maps each EquipmentData to an EquipmentItem. A null source gives an empty list rather
        /// than null. Each of the three commands is created only when its delegate is passed and is
        /// null otherwise. The cost is multiplied, so an emblem costing 50 with multiplier 0 shows
        /// a cost of 0. CommandParameter is the source item, so each command receives the data it
        /// was built for.
        /// </summary>
        private List<EquipmentItem> GetEquipment(List<EquipmentData> src, string imageSuffix = "", string buttonText = "", int costMultiplier = 1, Func<EquipmentData, Task> buttonTask = null, Func<EquipmentData, Task> homeCommandTask = null, Func<EquipmentData, Task> awayCommandTask = null)
        {
            List<EquipmentItem> result = new List<EquipmentItem>();
            if (src == null) return result;

            foreach (EquipmentData item in src)
            {
                result.Add(new EquipmentItem
                {
                    Image = item.Image + imageSuffix,
                    InUse = item.InUse,
                    Cost = item.Cost * costMultiplier,
                    ButtonText = buttonText,
                    HomeCommand = homeCommandTask != null ? new AsyncCommand<EquipmentData>(homeCommandTask) : null,
                    AwayCommand = awayCommandTask != null ? new AsyncCommand<EquipmentData>(awayCommandTask) : null,
                    Command = buttonTask != null ? new AsyncCommand<EquipmentData>(buttonTask) : null,
                    CommandParameter = item
                });
            }

            return result;
        }

        /// <summary>
        /// The number selects the tab. Buy reuses 0 and 2 to return to the owned lists.
        /// </summary>
        private void NavigateToMyShirts()
        {
            _navigationService.NavigateTo(ScreenIdentifier.Equipment, 0);
        }

        private void NavigateToBuyShirts()
        {
            _navigationService.NavigateTo(ScreenIdentifier.Equipment, 1);
        }

        private void NavigateToMyEmblems()
        {
            _navigationService.NavigateTo(ScreenIdentifier.Equipment, 2);
        }

        private void NavigateToBuyEmblems()
        {
            _navigationService.NavigateTo(ScreenIdentifier.Equipment, 3);
        }

        /// <summary>
        /// Use code 1 marks the shirt as home and 2 as away. Emblems are activated with code 1.
        /// </summary>
        private async Task UseAsHome(EquipmentData shirt)
        {
            await Use(shirt, EquipmentType.Shirt, 1);
        }

        private async Task UseAsAway(EquipmentData shirt)
        {
            await Use(shirt, EquipmentType.Shirt, 2);
        }

        private async Task UseEmblem(EquipmentData emblem)
        {
            await Use(emblem, EquipmentType.Emblem, 1);
        }

        /// <summary>
        /// Sends the use request and then reloads only that category, so the InUse flags in the
        /// lists match the server.
        /// </summary>
        private async Task Use(EquipmentData equipment, EquipmentType equipmentCode, int useCode)
        {
            IsBusy = true;

            await _shopService.UseEquipment(equipment.Id, equipmentCode, useCode);
            await UpdateEquipment(equipmentCode);

            IsBusy = false;
        }

        private async Task BuyShirt(EquipmentData shirt)
        {
            await Buy(shirt, EquipmentType.Shirt);
        }

        private async Task BuyEmblem(EquipmentData emblem)
        {
            await Buy(emblem, EquipmentType.Emblem);
        }

        /// <summary>
        /// Stars are spent first through ResourceService.SpentGTStars, which receives the title and
        /// the question with the cost inserted at {0}. If that returns false, nothing is sent to
        /// the shop service. After a successful spend the method buys the item, reloads its
        /// category, refreshes ResourceService and navigates to the owned tab (0 for shirts, 2 for
        /// emblems) so the new item is visible.
        /// </summary>
        private async Task Buy(EquipmentData equipment, EquipmentType equipmentCode)
        {
            string title = equipmentCode == EquipmentType.Shirt ? "BuyShirts".Translate() : "BuyEmblems".Translate();
            string message = equipmentCode == EquipmentType.Shirt ? "BuyShirtsQuestion".Translate() : "BuyEmblemsQuestion".Translate();

            // spend stars
            if (!await ResourceService.SpentGTStars(equipment.Cost, title, string.Format(message, equipment.Cost), Character.Coach))
            {
                return;
            }

            // lock busy while updating (after spent)
            IsBusy = true;

            // apply changes
            await _shopService.BuyEquipment(equipment.Id, equipmentCode, equipment.Cost);
            await UpdateEquipment(equipmentCode);

            ResourceService.Update();

            IsBusy = false;

            _navigationService.NavigateTo(ScreenIdentifier.Equipment, (equipmentCode == EquipmentType.Shirt ? 0 : 2));
        }
    }
}
