/*
 * Mirrors the player's money, GT stars and medipacks from the resource service for display. It
 * registers itself with the service as the update delegate in its constructor. Init and Update
 * both ask the service to refresh, and Updated copies the service's current values into notifying
 * properties. The purchase command opens the shop at the section passed in as the command
 * parameter.
 */
using System.Windows.Input;

namespace GALBERIX.Core
{
    public class ResourcesViewModel : BaseViewModel, IResourceUpdatedDelegate
    {
        private long _money;
        public long Money
        {
            get
            {
                return _money;
            }
            set
            {
                Set(ref _money, value);
            }
        }

        private long _gtStars;
        public long GTStars
        {
            get
            {
                return _gtStars;
            }
            set
            {
                Set(ref _gtStars, value);
            }
        }

        /// <summary>
        /// Starts true, and no code here changes it.
        /// </summary>
        private bool _isPurchaseAvailable = true;
        public bool IsPurchaseAvailable
        {
            get
            {
                return _isPurchaseAvailable;
            }
            set
            {
                Set(ref _isPurchaseAvailable, value);
            }
        }

        public ICommand PurchaseCommand { get; }

        private long _medipacks;
        public long Medipacks
        {
            get
            {
                return _medipacks;
            }
            set
            {
                Set(ref _medipacks, value);
            }
        }

        /// <summary>
        /// Starts true, and no code here changes it.
        /// </summary>
        private bool _isNavigationBarEnabled = true;
        public bool IsNavigationBarEnabled
        {
            get
            {
                return _isNavigationBarEnabled;
            }
            set
            {
                Set(ref _isNavigationBarEnabled, value);
            }
        }

        private readonly IResourceService _resourceService;
        private readonly INavigationService _navigationService;

        public ResourcesViewModel(IResourceService resourceService, INavigationService navigationService)
        {
            _resourceService = resourceService;
            _navigationService = navigationService;

            PurchaseCommand = new Command<object>(OpenShop);

            // Registers this instance as the service's delegate, so Updated can be invoked with
            // fresh values.
            _resourceService.SetUpdatedDelegate(this);
        }

        public override async System.Threading.Tasks.Task Init()
        {
            await Update();
        }

        public override async System.Threading.Tasks.Task Update()
        {
            await _resourceService.UpdateAsync();
        }

        /// <summary>
        /// Delegate callback: copies all three resource amounts from the service, each raising its
        /// own change notification.
        /// </summary>
        public void Updated()
        {
            Money = _resourceService.Money;
            GTStars = _resourceService.GTStars;
            Medipacks = _resourceService.Medipacks;
        }

        /// <summary>
        /// The command parameter must be a boxed int. Anything else, including null, throws during
        /// the unboxing cast.
        /// </summary>
        private void OpenShop(object section)
        {
            _navigationService.NavigateTo(ScreenIdentifier.Shop, (int)section);
        }
    }
}
