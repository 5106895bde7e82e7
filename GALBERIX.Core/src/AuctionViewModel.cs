/*
 * Shows one transfer-market auction and lets the user bid on it or mark it as a favourite. Update
 * starts the bid-hub connection while the details load, fills the view through SetBid and
 * SetAuctionEnd, and only then waits for the connection. Live bids from OnBidUpdated and the
 * timer's end pass through the same two methods, so UpdateBidButton recomputes IsBidButtonEnabled
 * whenever the amount, the bidder or the end changes. PlaceBid first asks ResourceService to spend
 * the bid cost, then reloads everything with Update, whatever the server answered.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;

namespace GALBERIX.Core
{
    /// <summary>
    /// One auction of the transfer market: the player, the highest bid and its club, the time left,
    /// a bid of the next amount and the favourite mark. Bids of other clubs arrive through the
    /// auction hub (ITransfermarketBidService) while the screen is open.
    /// </summary>
    public class AuctionViewModel : TimerViewModel
    {
        #region Private props

        private readonly IMyTransfermarketService _transfermarketService;
        private readonly ITransfermarketBidService _bidService;
        /// <summary>
        /// The user's team from the last details response. IsMyBid compares the highest bidder with
        /// it, so it is Guid.Empty until an Update succeeds.
        /// </summary>
        private Guid _myTeamId;
        private AuctionPlayerData _auctionPlayer;
        private List<SkillProgressData> _skills;
        /// <summary>
        /// The price of a bid. After a live bid it becomes the new highest bid plus its increment,
        /// truncated to int.
        /// </summary>
        private int _bidCost;
        private decimal _bid;
        private decimal _bidIncrement;
        private decimal _bidDifference;
        private string _bidTeamName;
        private string _bidTeamLogo;
        private string _seller;
        private string _auctionTimeTitle;
        private bool _hasBid;
        private bool _isMyBid;
        private bool _isFavorite;
        private bool _isAuctionFinished;
        private bool _isBidButtonEnabled;

        #endregion Private props

        #region Public props

        /// <summary>The auction to show; set before the screen opens.</summary>
        public Guid AuctionId { get; set; }

        public AuctionPlayerData AuctionPlayer { get => _auctionPlayer; set => Set(ref _auctionPlayer, value); }
        public List<SkillProgressData> Skills { get => _skills; set => Set(ref _skills, value); }
        public int BidCost { get => _bidCost; set => Set(ref _bidCost, value); }
        public decimal Bid { get => _bid; set => Set(ref _bid, value); }
        public decimal BidIncrement { get => _bidIncrement; set => Set(ref _bidIncrement, value); }

        /// <summary>How much a bid that just arrived raised the highest bid.</summary>
        public decimal BidDifference { get => _bidDifference; set => Set(ref _bidDifference, value); }

        public string BidTeamName { get => _bidTeamName; set => Set(ref _bidTeamName, value); }
        public string BidTeamLogo { get => _bidTeamLogo; set => Set(ref _bidTeamLogo, value); }
        public string Seller { get => _seller; set => Set(ref _seller, value); }
        public string AuctionTimeTitle { get => _auctionTimeTitle; set => Set(ref _auctionTimeTitle, value); }
        public bool HasBid { get => _hasBid; set => Set(ref _hasBid, value); }
        public bool IsMyBid { get => _isMyBid; set => Set(ref _isMyBid, value); }
        public bool IsFavorite { get => _isFavorite; set => Set(ref _isFavorite, value); }
        public bool IsAuctionFinished { get => _isAuctionFinished; set => Set(ref _isAuctionFinished, value); }
        public bool IsBidButtonEnabled { get => _isBidButtonEnabled; set => Set(ref _isBidButtonEnabled, value); }

        public AsyncCommand BidCommand { get; }
        public ICommand FavoriteCommand { get; }

        #endregion Public props

        /// <summary>
        /// Bids for any auction reach OnBidUpdated, which keeps only those for AuctionId.
        /// BidCommand runs only while IsBidButtonEnabled holds.
        /// </summary>
        public AuctionViewModel(IMyTransfermarketService transfermarketService, ITransfermarketBidService bidService)
        {
            _transfermarketService = transfermarketService;
            _bidService = bidService;
            _bidService.BidUpdated += OnBidUpdated;
            BidCommand = new AsyncCommand(PlaceBid, () => IsBidButtonEnabled);
            FavoriteCommand = new AsyncCommand(ToggleFavorite);
        }

        public override async Task Update()
        {
            IsBusy = true;
            // Started before the details are awaited, so the connection and the request run at the
            // same time.
            var connecting = _bidService.Connect();
            var response = await _transfermarketService.GetDetails(AuctionId);
            IsBusy = false;
            // A failed call and a missing player both show the auction as finished with bidding
            // off. This path returns without waiting for the connection.
            if (response.Status != ResponseStatus.OK || response.AuctionPlayer == null)
            {
                IsAuctionFinished = true;
                IsBidButtonEnabled = false;
                return;
            }

            var player = response.AuctionPlayer;
            _myTeamId = response.MyTeamId;
            Title = player.Name;
            AuctionPlayer = player;
            Skills = player.GetSkillDetails();
            Seller = player.OfferTeamName;
            IsFavorite = player.IsFavorite;
            // With no bid yet, the starting offer is shown as the amount. For example, Bid 0 with
            // Offer 500 shows 500, and Bid 700 shows 700.
            SetBid(player.Bid > 0 ? player.Bid : player.Offer, player.BidIncrement, player.BidTeamId, player.BidTeamName, player.BidTeamLogo, response.BidCost);
            SetAuctionEnd(player.AuctionEndDate.ParseToDate());
            await connecting;
        }

        /// <summary>
        /// HasBid comes from a non-empty bidder id, and IsMyBid needs HasBid, so these assignments
        /// must keep their order. With no bidder, the name becomes the translated no-bids text, but
        /// the logo is still taken as given.
        /// </summary>
        private void SetBid(decimal bid, decimal increment, Guid bidTeamId, string bidTeamName, string bidTeamLogo, int bidCost)
        {
            Bid = bid;
            BidIncrement = increment;
            HasBid = bidTeamId != Guid.Empty;
            IsMyBid = HasBid && bidTeamId == _myTeamId;
            BidTeamName = HasBid ? bidTeamName : "NoBidsText".Translate();
            BidTeamLogo = bidTeamLogo;
            BidCost = bidCost;
            UpdateBidButton();
        }

        private void SetAuctionEnd(DateTime endDate)
        {
            // An end at or before now counts as finished. Only a later end starts the countdown
            // through SetEndDate.
            IsAuctionFinished = endDate <= DateTime.UtcNow;
            AuctionTimeTitle = (IsAuctionFinished ? "AuctionFinished" : "TimeLeft").Translate();
            UpdateBidButton();
            if (!IsAuctionFinished)
                SetEndDate(endDate);
        }

        private void UpdateBidButton()
        {
            // The button is off if the auction is over, if the user holds the highest bid, or if
            // the player is the user's own. A null AuctionPlayer does not turn it off. The raised
            // event makes the bound button read BidCommand's condition again.
            IsBidButtonEnabled = !IsAuctionFinished && !IsMyBid && AuctionPlayer?.IsMyPlayer != true;
            BidCommand?.RaiseCanExecuteChanged();
        }

        protected override void OnTimerRefresh(TimeSpan timeLeft, bool isFininshed)
        {
            base.OnTimerRefresh(timeLeft, isFininshed);
            // When the countdown runs out, the auction is closed with now as its end, which turns
            // the button off.
            if (isFininshed)
                SetAuctionEnd(DateTime.UtcNow);
        }

        private async Task PlaceBid()
        {
            // Checked again because the state can change between the button showing as enabled and
            // the command running.
            if (!IsBidButtonEnabled || AuctionPlayer == null)
                return;

            // A false answer from SpentMoney stops the bid before any request is sent. The
            // question shows the player's name and BidCost.
            if (!await ResourceService.SpentMoney(BidCost, "Bid".Translate(), string.Format("BidQuestion".Translate(), AuctionPlayer.Name, BidCost), Character.Coach))
                return;

            IsBusy = true;
            var response = await _transfermarketService.PlaceBid(AuctionId);
            IsBusy = false;
            // On failure the resources are reloaded and the server's message, if there is one, is
            // shown. Either way, Update then reloads the auction.
            if (response.Status != ResponseStatus.OK)
            {
                ResourceService.Update();
                if (!string.IsNullOrEmpty(response.ErrorMessage))
                    await PopupService.ShowOkMessageAsync("Auction".Translate(), response.ErrorMessage, Character.Coach);
            }

            await Update();
        }

        private async Task ToggleFavorite()
        {
            // Removes or adds the mark according to its current value, and flips it only on OK, so
            // a failed call leaves the mark unchanged.
            var response = IsFavorite ? await _transfermarketService.RemoveFavorite(AuctionId) : await _transfermarketService.AddFavorite(AuctionId);
            if (response.Status == ResponseStatus.OK)
                IsFavorite = !IsFavorite;
        }

        private void OnBidUpdated(object sender, TransfermarketBidEventArgs e)
        {
            var bid = e.BidInfo;
            // Empty events and bids on other auctions are ignored.
            if (bid == null || bid.AuctionID != AuctionId)
                return;

            // Posted to the main thread because it sets bound properties.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                // Computed before SetBid overwrites Bid. For example, a shown 1000 and a new bid
                // of 1200 give 200.
                BidDifference = bid.Bid - Bid;
                // The next bid costs the new amount plus the increment: 1200 + 50 gives 1250. The
                // end date is also taken from the bid.
                SetBid(bid.Bid, bid.BidIncrement, bid.BidTeamId, bid.BidTeamName, bid.BidTeamLogo, (int)(bid.Bid + bid.BidIncrement));
                SetAuctionEnd(bid.EndDate.ParseToDate());
            });
        }
    }
}
