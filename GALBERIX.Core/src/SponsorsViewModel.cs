/*
 * Loads the sponsor screen with one service call, then fills the main and secondary sponsor detail
 * view models from that response. Both receive the same negotiation cost and manager name.
 */
using System.Threading.Tasks;

namespace GALBERIX.Core
{
    public class SponsorsViewModel : BaseViewModel
    {
        private readonly ISponsorService _sponsorService;
        private readonly MainSponsorViewModel _mainSponsorViewModel;
        private readonly SecondarySponsorViewModel _secondarySponsorViewModel;

        public SponsorsViewModel(ISponsorService sponsorService)
        {
            _sponsorService = sponsorService;
            // These resolved instances are the ones Update writes into, so a screen must show
            // these same instances to see the data.
            _mainSponsorViewModel = ComponentFactory.Resolve<MainSponsorViewModel>();
            _secondarySponsorViewModel = ComponentFactory.Resolve<SecondarySponsorViewModel>();
        }

        public override async Task Init() => await Update();

        public override async Task Update()
        {
            SponsorsResponse sponsors = await _sponsorService.GetSponsors();
            _mainSponsorViewModel.Update(sponsors.Main, sponsors.NegotiateCost, sponsors.ManagerName);
            _secondarySponsorViewModel.Update(sponsors.Secondary, sponsors.NegotiateCost, sponsors.ManagerName);
        }
    }
}
