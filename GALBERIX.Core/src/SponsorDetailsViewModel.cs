/*
 * Holds the displayed state of one sponsor offer or contract and lets the player negotiate or
 * accept it. A parent screen pushes server data in through Update(SponsorData, int, string). The
 * negotiate and accept commands call the sponsor service with the stored offer id and feed the
 * returned sponsor back through that same Update, so the fields always show the server's latest
 * answer. Every update also reports the accepted state to the shared club view model, and the
 * subclass's IsMainSponsor tells it which sponsor slot that is.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace GALBERIX.Core
{
    public abstract class SponsorDetailsViewModel : BaseViewModel
    {
        private string _managerName;
        private ClubViewModel _clubViewModel;
        /// <summary>
        /// Passed to ClubViewModel.UpdateSponsor on every update, so it decides which sponsor slot
        /// the accepted state is written to.
        /// </summary>
        public abstract bool IsMainSponsor { get; }

        public string ManagerName { get => _managerName; set => Set(ref _managerName, value); }
        public int NegotiateCost { get => _negotiateCost; set => Set(ref _negotiateCost, value); }
        public string Name { get => _name; set => Set(ref _name, value); }
        public string Description { get => _description; set => Set(ref _description, value); }
        public string DateTitle { get => _dateTitle; set => Set(ref _dateTitle, value); }
        public string Date { get => _date; set => Set(ref _date, value); }

        public string OfferTitle1 { get => _offerTitle1; set => Set(ref _offerTitle1, value); }
        public long OfferValue1 { get => _offerValue1; set => Set(ref _offerValue1, value); }
        public decimal PreviousValue1 { get => _previousValue1; set => Set(ref _previousValue1, value); }

        public string OfferTitle2 { get => _offerTitle2; set => Set(ref _offerTitle2, value); }
        public long OfferValue2 { get => _offerValue2; set => Set(ref _offerValue2, value); }
        public decimal PreviousValue2 { get => _previousValue2; set => Set(ref _previousValue2, value); }

        public string OfferTitle3 { get => _offerTitle3; set => Set(ref _offerTitle3, value); }
        public long OfferValue3 { get => _offerValue3; set => Set(ref _offerValue3, value); }
        public decimal PreviousValue3 { get => _previousValue3; set => Set(ref _previousValue3, value); }

        public string PremiumTitle { get => _premiumTitle; set => Set(ref _premiumTitle, value); }
        public int PremiumValue { get => _premiumValue; set => Set(ref _premiumValue, value); }

        public bool PreviousValueVisible { get => _previousValueVisible; set => Set(ref _previousValueVisible, value); }

        public bool Accepted { get => _accepted; set => Set(ref _accepted, value); }
        public ICommand NegotiateCommand { get; }
        public ICommand AcceptCommand { get; }

        private readonly ISponsorService _sponsorService;
        /// <summary>
        /// Resolved from the container on first use and then cached in _clubViewModel.
        /// </summary>
        private ClubViewModel ClubViewModel => _clubViewModel ?? (_clubViewModel = ComponentFactory.Resolve<ClubViewModel>());

        private int _negotiateCost;
        /// <summary>
        /// Set only by Update and read by Accept and Negotiate, so both commands act on whatever
        /// offer the last update stored.
        /// </summary>
        private Guid _offerId;
        private string _name;
        private string _description;
        private string _dateTitle;
        private string _date;
        private string _offerTitle1;
        private long _offerValue1;
        private decimal _previousValue1;
        private string _offerTitle2;
        private long _offerValue2;
        private decimal _previousValue2;
        private string _offerTitle3;
        private long _offerValue3;
        private decimal _previousValue3;
        private string _premiumTitle;
        private int _premiumValue;
        private bool _previousValueVisible;

        private bool _accepted;

        public SponsorDetailsViewModel(ISponsorService sponsorService)
        {
            _sponsorService = sponsorService;
            NegotiateCommand = new AsyncCommand(Negotiate);
            AcceptCommand = new AsyncCommand(Accept);
        }

        public override Task Init() => Update();
        /// <summary>
        /// Refreshing does nothing here, because data arrives only when a parent calls the public
        /// Update overload.
        /// </summary>
        public override Task Update() => Task.FromResult(true);

        private async Task Accept()
        {
            IsBusy = true;
            try
            {
                // A cost of 0 and a null manager name make Update keep the current NegotiateCost and
                // ManagerName, since the accept response carries neither.
                Update((await _sponsorService.Accept(_offerId)).Sponsor, 0, null);
                ComponentFactory.Resolve<ISoundManager>().PlaySound(Sounds.Signature);
            }
            catch (Exception ex)
            {
                AppAnalytics.Instance.TrackError(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task Negotiate()
        {
            // Stars are spent before the request, and if spending returns false the method stops
            // without calling the service or changing IsBusy.
            if (!await ResourceService.SpentGTStars(NegotiateCost, null, null, Character.Coach)) return;
            IsBusy = true;
            try
            {
                // If the request throws, the error is tracked and the displayed offer keeps its
                // previous values.
                Update((await _sponsorService.Negotiate(_offerId, NegotiateCost)).Sponsor, 0, null);
            }
            catch (Exception ex)
            {
                AppAnalytics.Instance.TrackError(ex);
            }
            finally
            {
                IsBusy = false;
            }

            // Runs after both success and failure, so the star balance is refreshed after every
            // attempt that got past the spend check.
            ResourceService.Update();
        }

        public void Update(SponsorData sponsor, int negotiateCost, string managerName)
        {
            _offerId = sponsor.OfferId;
            // A null or empty name keeps the name already shown.
            if (!string.IsNullOrEmpty(managerName)) ManagerName = managerName;
            Name = sponsor.Name;
            Description = sponsor.Description;
            Date = sponsor.Date.ParseToDate().ToGTDateTimeString();
            // The same date field is labelled as the contract end for accepted sponsors and as the
            // offer date otherwise.
            DateTitle = sponsor.Accepted ? "ContractUntil".Translate() : "OfferFrom".Translate();
            Accepted = sponsor.Accepted;
            // The three offer values and changes are replaced only when exactly three amounts
            // arrive; any other count leaves the old values showing.
            if (sponsor.Amounts.Length == 3)
            {
                OfferValue1 = sponsor.Amounts[0].Current;
                OfferValue2 = sponsor.Amounts[1].Current;
                OfferValue3 = sponsor.Amounts[2].Current;
                PreviousValue1 = sponsor.Amounts[0].Change;
                PreviousValue2 = sponsor.Amounts[1].Change;
                PreviousValue3 = sponsor.Amounts[2].Change;
                // The change is shown only on an open offer whose first amount had a previous
                // value; for example, Previous 0 hides it, and so does accepting.
                PreviousValueVisible = !Accepted && sponsor.Amounts[0].Previous > 0;
            }
            PremiumValue = sponsor.Stars;
            // Zero or a negative cost keeps the current cost, which is how Accept and Negotiate
            // avoid overwriting it.
            if (negotiateCost > 0) NegotiateCost = negotiateCost;
            ClubViewModel.UpdateSponsor(IsMainSponsor, sponsor.Accepted);
        }
    }
}
