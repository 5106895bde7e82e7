/*
 * Sponsors screen that places a main and a secondary SponsorDetailsView into their containers at
 * construction and, each time this screen appears, passes OnAppearing on to both panels.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using GALBERIX.Core;

namespace GALBERIX.Droid
{
    public class SponsorsView : BaseView<SponsorsViewModel>
    {
        private readonly View _mainSponsorView;
        private readonly View _secondarySponsorView;

        public SponsorsView(Context context) : base(context)
        {
            SetContent(Resource.Layout.view_sponsors);

            // The two panels are typed by MainSponsorViewModel and SecondarySponsorViewModel.
            _mainSponsorView = new SponsorDetailsView<MainSponsorViewModel>(context);
            var mainSponsorContainer = FindViewById<FrameLayout>(Resource.Id.mainSponsorView);
            mainSponsorContainer.AddView(_mainSponsorView);

            _secondarySponsorView = new SponsorDetailsView<SecondarySponsorViewModel>(context);
            var secondarySponsorContainer = FindViewById<FrameLayout>(Resource.Id.secondarySponsorView);
            secondarySponsorContainer.AddView(_secondarySponsorView);
        }

        public override void OnAppearing()
        {
            base.OnAppearing();

            ShowChildView(_mainSponsorView);
            ShowChildView(_secondarySponsorView);
        }

        /// <summary>
        /// Only views implementing IPureView are notified; any other view is skipped without error.
        /// </summary>
        private void ShowChildView(View view)
        {
            if (view is IPureView pureView)
            {
                pureView.OnAppearing();
            }
        }
    }
}
