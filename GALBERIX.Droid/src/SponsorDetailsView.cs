/*
 * Details panel for one sponsor offer, usable with any SponsorDetailsViewModel subtype. It binds
 * name, description, offer dates, three offer rows, a premium bonus row, and negotiate and accept
 * buttons. The Accepted flag drives what shows: the offer buttons layout, contract expiry views
 * and contract label use ToVisibility on it, while the negotiate and accept buttons use
 * ToInverseVisibility. GetSponsorOfferViews gathers the views of one offer row so the three rows
 * are bound the same way.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using GALBERIX.Core;

namespace GALBERIX.Droid
{
    public class SponsorDetailsView<T> : BaseView<T> where T : SponsorDetailsViewModel
    {
        public SponsorDetailsView(Context context) : base(context)
        {
            SetContent(Resource.Layout.view_sponsor_details);

            Bind(Resource.Id.sponsorName, "Text", "Name");
            Bind(Resource.Id.description, "Text", "Description");
            Bind(Resource.Id.offerWindow, "Text", "DateTitle");
            Bind(Resource.Id.offerWindowTime, "Text", "Date");

            var sponsorContractLabel = FindViewById<TextView>(Resource.Id.sponsorContractLabel);
            // The contract label follows Accepted directly and shows ManagerName as its text.
            Bind(sponsorContractLabel, "Visibility", "Accepted", x => x.ToVisibility(true), false);
            Bind(sponsorContractLabel, "Text", "ManagerName", null, false);

            Bind(Resource.Id.offerButtonsLayout, "Visibility", "Accepted", x => x.ToVisibility(true));
            Bind(Resource.Id.contractExpireTitle, "Visibility", "Accepted", x => x.ToVisibility(true));
            Bind(Resource.Id.contractExpireTime, "Visibility", "Accepted", x => x.ToVisibility(true));

            var negotiateButton = FindViewById<GTButton>(Resource.Id.negotiateButton);
            Bind(negotiateButton, "Value", "NegotiateCost", null, false);
            Bind(negotiateButton, "Visibility", "Accepted", x => x.ToInverseVisibility(false), false);
            Bind(negotiateButton, ViewModel.NegotiateCommand);

            var acceptButton = FindViewById<GTButton>(Resource.Id.acceptButton);
            // The tag is set once from IsMainSponsor at construction, so it does not follow later
            // changes to that value.
            acceptButton.Tag = ViewModel.IsMainSponsor ? "accept_main_sponsor" : "accept_secondary_sponsor";
            Bind(acceptButton, "Visibility", "Accepted", x => x.ToInverseVisibility(false), false);
            Bind(acceptButton, ViewModel.AcceptCommand);

            var offerLayout1 = GetSponsorOfferViews(Resource.Id.offerLayout1);
            Bind(offerLayout1.Title, "Text", "OfferTitle1", null, false);
            // Offer values get thousands separators, no decimals and a euro sign, so 1250000
            // becomes "1,250,000 €" under an English culture.
            Bind(offerLayout1.Offer, "Text", "OfferValue1", x => $"{x:N0} {"€"}", false);
            Bind(offerLayout1.PreviousOffer, "Value", "PreviousValue1", null, false);
            // All three rows share the single PreviousValueVisible flag.
            Bind(offerLayout1.PreviousOffer, "Visibility", "PreviousValueVisible", x => x.ToVisibility(true), false);

            var offerLayout2 = GetSponsorOfferViews(Resource.Id.offerLayout2);
            Bind(offerLayout2.Title, "Text", "OfferTitle2", null, false);
            Bind(offerLayout2.Offer, "Text", "OfferValue2", x => $"{x:N0} {"€"}", false);
            Bind(offerLayout2.PreviousOffer, "Value", "PreviousValue2", null, false);
            Bind(offerLayout2.PreviousOffer, "Visibility", "PreviousValueVisible", x => x.ToVisibility(true), false);

            var offerLayout3 = GetSponsorOfferViews(Resource.Id.offerLayout3);
            Bind(offerLayout3.Title, "Text", "OfferTitle3", null, false);
            Bind(offerLayout3.Offer, "Text", "OfferValue3", x => $"{x:N0} {"€"}", false);
            Bind(offerLayout3.PreviousOffer, "Value", "PreviousValue3", null, false);
            Bind(offerLayout3.PreviousOffer, "Visibility", "PreviousValueVisible", x => x.ToVisibility(true), false);

            var premiumOfferLayout = FindViewById<View>(Resource.Id.premiumOfferLayout);
            
            var bonusTitle = premiumOfferLayout.FindViewById<TextView>(Resource.Id.premiumTitle);
            var bonusValue = premiumOfferLayout.FindViewById<TextView>(Resource.Id.premiumValue);
            Bind(bonusTitle, "Text", "PremiumTitle", null, false);
            // The premium value is cast to int before formatting, so the bound value must be an
            // int.
            Bind(bonusValue, "Text", "PremiumValue", x => ((int) x).ToString("N0"), false);
        }

        /// <summary>
        /// Looks up the title, value and previous value text views by fixed ids inside the row with
        /// the given id and returns them as a named tuple.
        /// </summary>
        private (View Title, View Offer, View PreviousOffer) GetSponsorOfferViews(int offerViewId)
        {
            var view = FindViewById<View>(offerViewId);
            var name = view.FindViewById<TextView>(Resource.Id.offerTitle);
            var value = view.FindViewById<TextView>(Resource.Id.offerValue);
            var previous = view.FindViewById<TextView>(Resource.Id.previousValue);
            return (name, value, previous);
        }
    }
}
