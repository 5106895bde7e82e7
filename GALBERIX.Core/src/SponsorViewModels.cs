/*
 * Two concrete sponsor detail screens that share SponsorDetailsViewModel and differ only in the
 * IsMainSponsor flag and the translated premium and offer titles.
 */
namespace GALBERIX.Core
{
    public class MainSponsorViewModel : SponsorDetailsViewModel
    {
        /// <summary>
        /// Each subclass fixes this flag, and its constructor sets the three offer titles.
        /// </summary>
        public override bool IsMainSponsor => true;
        public MainSponsorViewModel(ISponsorService sponsorService) : base(sponsorService)
        {
            PremiumTitle = "SponsorsLoginBonus".Translate();
            OfferTitle1 = "BasicAmount".Translate();
            OfferTitle2 = "GoalGetterBonus".Translate();
            OfferTitle3 = "ChampionshipBonus".Translate();
        }
    }

    public class SecondarySponsorViewModel : SponsorDetailsViewModel
    {
        public override bool IsMainSponsor => false;
        public SecondarySponsorViewModel(ISponsorService sponsorService) : base(sponsorService)
        {
            PremiumTitle = "SponsorsLoginSecondaryBonus".Translate();
            OfferTitle1 = "BasicAmount".Translate();
            OfferTitle2 = "WinBonus".Translate();
            OfferTitle3 = "GoalBonus".Translate();
        }
    }
}
