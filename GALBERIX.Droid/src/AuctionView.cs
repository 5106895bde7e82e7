/*
 * Auction screen for one player: the player's model and specifications sit above a tab strip
 * holding an auction tab and a details tab. Almost all content is bound once, in the constructor,
 * to AuctionViewModel. OnPropertyChanged handles only two changes by hand: it recolours the
 * leading team's name and floats a '+amount €' label when the bid rises. Both handlers use
 * _bidTeamName and _bidFrame, which AddBidTab assigns.
 */
using Android.Animation;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using GALBERIX.Core;
using Java.Lang;
using Exception = System.Exception;

namespace GALBERIX.Droid
{
    public class AuctionView : BaseView<AuctionViewModel>
    {
        private readonly TabsView _tabsView;
        private TextView _bidTeamName;
        /// <summary>
        /// Holds the floating bid labels; each AnimateBid call adds one and removes it when its
        /// animation ends.
        /// </summary>
        private FrameLayout _bidFrame;
        private readonly DecelerateInterpolator _interpolator = new DecelerateInterpolator();

        public AuctionView(Context context) : base(context)
        {
            // This view fades itself instead: OnAppearing sets Alpha to 0 and OnDidAppear calls
            // FadeIn.
            AutoFadeIn = false;

            var parent = SetContent(Resource.Layout.view_auction);

            // Needed before AddBidTab and AddDetailsTab, which add pages in call order, so the
            // auction tab comes before Details.
            _tabsView = parent.FindViewById<TabsView>(Resource.Id.auctionTabs);

            BindInfoView(parent);
            AddBidTab();
            AddDetailsTab();
        }

        private void BindInfoView(View parent)
        {
            var playerModelView = parent.FindViewById<PlayerModelView>(Resource.Id.playerModelView);
            Bind(playerModelView, nameof(PlayerModelView.PlayerData), nameof(AuctionViewModel.AuctionPlayer));
            // The shirt uses the same AuctionPlayer value: an AuctionPlayerData gives its
            // OfferTeamTrikot, while null, another type or a missing shirt yields an empty string.
            Bind(playerModelView, nameof(PlayerModelView.Trikot), nameof(AuctionViewModel.AuctionPlayer),
                p => (p as AuctionPlayerData)?.OfferTeamTrikot ?? string.Empty);
            playerModelView.ShowHealButton = false;
            
            var playerSpecifications = parent.FindViewById<PlayerSpecifications>(Resource.Id.specifications);
            playerSpecifications.HideContract();
            Bind(playerSpecifications, nameof(PlayerSpecifications.PlayerData), nameof(AuctionViewModel.AuctionPlayer));

            // The add and remove buttons run the same FavoriteCommand and bind visibility to
            // IsFavorite through opposite converters, so they swap as the favourite state flips.
            var favoriteButton = parent.FindViewById<Button>(Resource.Id.favoriteButton);
            Bind(favoriteButton, ViewModel.FavoriteCommand);
            Bind(favoriteButton, nameof(Button.Visibility), nameof(AuctionViewModel.IsFavorite),
                    x => x.ToInverseVisibility());

            var removeFavoriteButton = parent.FindViewById<Button>(Resource.Id.removeFavoriteButton);
            removeFavoriteButton.Text = "Remove".Translate();
            Bind(removeFavoriteButton, ViewModel.FavoriteCommand);
            Bind(removeFavoriteButton, nameof(Button.Visibility), nameof(AuctionViewModel.IsFavorite),
                    x => x.ToVisibility());
        }

        private void AddBidTab()
        {
            var bidView = LayoutInflater.From(Context).Inflate(Resource.Layout.view_bid, null, false);
            _tabsView.AddTab("Auction".Translate(), bidView);
            
            var bid = bidView.FindViewById<GTButton>(Resource.Id.bid);
            Bind(bid, nameof(GTButton.Enabled), nameof(AuctionViewModel.IsBidButtonEnabled));
            Bind(bid, nameof(GTButton.Value), nameof(AuctionViewModel.BidCost));
            Bind(bid, ViewModel.BidCommand);

            Bind(bidView, Resource.Id.timeLeftTitle, nameof(TextView.Text), nameof(AuctionViewModel.AuctionTimeTitle));
            Bind(bidView, Resource.Id.seller, nameof(TextView.Text), nameof(AuctionViewModel.Seller));
            // N0 groups thousands and drops decimals in the current culture: a Bid of 1250000
            // shows as '1,250,000 €' under English, and a BidIncrement of 50000 below shows as
            // '+50,000 €'.
            Bind(bidView, Resource.Id.bidAmount, nameof(TextView.Text), nameof(AuctionViewModel.Bid),
                x => $"{x:N0} €");
            Bind(bidView, Resource.Id.bidTeamLogo, nameof(GTImageView.TeamLogo), nameof(AuctionViewModel.BidTeamLogo));
            Bind(bidView, Resource.Id.bidTeamLogo, nameof(GTImageView.Visibility), nameof(AuctionViewModel.HasBid),
                x => x.ToVisibility());
            Bind(bidView, Resource.Id.timeLeft, nameof(TextView.Text), nameof(AuctionViewModel.TimeLeftText));
            Bind(bidView, Resource.Id.bidIncrement, nameof(TextView.Text), nameof(AuctionViewModel.BidIncrement),
                x => $"+{x:N0} €");
            
            _bidTeamName = bidView.FindViewById<TextView>(Resource.Id.bidTeamName);
            Bind(_bidTeamName, nameof(TextView.Text), nameof(AuctionViewModel.BidTeamName));

            _bidFrame = bidView.FindViewById<FrameLayout>(Resource.Id.bidFrame);

            // auctionInfo and auctionFinishInfo use opposite converters of IsAuctionFinished, so
            // one shows while bidding runs and the other once it has ended.
            Bind(bidView, Resource.Id.auctionInfo, nameof(TextView.Visibility), nameof(AuctionViewModel.IsAuctionFinished),
                    x => x.ToInverseVisibility(false));
            Bind(bidView, Resource.Id.auctionFinishInfo, nameof(TextView.Visibility), nameof(AuctionViewModel.IsAuctionFinished),
                    x => x.ToVisibility());
        }

        private void AddDetailsTab()
        {
            var details = new PlayerDetailsView(Context);
            _tabsView.AddTab("Details".Translate(), details);
            
            Bind(details, nameof(PlayerDetailsView.Skills), nameof(AuctionViewModel.Skills));
        }

        public override void OnAppearing()
        {
            // Zeroed before the base call so the view stays invisible until OnDidAppear fades it
            // in.
            Alpha = 0;
            base.OnAppearing();
        }

        protected override void OnDidAppear()
        {
            base.OnDidAppear();
            
            this.FadeIn();
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);

            switch (propertyName)
            {
                case nameof(AuctionViewModel.IsMyBid):
                    // Positive colour while IsMyBid is true, default colour otherwise.
                    _bidTeamName.SetTextColor(ViewModel.IsMyBid
                        ? TableCellColor.Positive.ToColor(Context)
                        : TableCellColor.Default.ToColor(Context));
                    break;
                case nameof(AuctionViewModel.BidDifference):
                    // Each change starts its own two-second label, so quick successive bids can
                    // show several labels at once.
                    AnimateBid();
                    break;
            }
        }

        private void AnimateBid()
        {
            // Only a rise is animated; a difference of zero or below adds no label.
            if (ViewModel.BidDifference <= 0)
                return;

            // -2 is WRAP_CONTENT for width and height; the label is centred in the frame and
            // starts transparent so it can fade in.
            var label = new TextView(Context)
            {
                Text = $"+{ViewModel.BidDifference:N0} €",
                LayoutParameters = new FrameLayout.LayoutParams(-2, -2)
                {
                    Gravity = GravityFlags.Center
                },
                Alpha = 0
            };
            label.SetTextAppearance(Resource.Style.GemTycoon_TextView_Caption);
            label.SetTextColor(Resource.Color.bid_animation_label.ToColor(Context));
            _bidFrame.AddView(label);

            // Phase one, 1000 ms, decelerating: the scale grows by 0.5 (1 to 1.5), the label rises
            // to 60 px above its start and fades in; its end action starts phase two.
            label.Animate()
                .SetInterpolator(_interpolator)
                .ScaleXBy(.5f)
                .ScaleYBy(.5f)
                .TranslationY(-60)
                .Alpha(1)
                .SetDuration(1000)
                .WithEndAction(new Runnable(() =>
                {
                    // Phase two, 1000 ms: the label drifts on to 70 px above its start while
                    // fading out.
                    label.Animate()
                        .TranslationY(-70)
                        .Alpha(0)
                        .SetDuration(1000)
                        .WithEndAction(new Runnable(() =>
                        {
                            // Removed once invisible so finished labels do not pile up in the
                            // frame.
                            _bidFrame.RemoveView(label);
                            label = null;
                        }));
                }));
        }
    }
}
