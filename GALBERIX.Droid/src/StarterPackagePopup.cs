/*
 * Starter package popup in the regular content area with a single OK button whose title comes from
 * StarterPackagePopupViewModel. Pressing it closes with PopupResult.Done through
 * BasePopup.ClosePopup, subject to the view model's IsPossibleToClose check.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using GALBERIX.Core;
using System;

namespace GALBERIX.Droid
{
    [ViewFor(typeof(StarterPackagePopupViewModel))]
    public class StarterPackagePopup : BasePopup<StarterPackagePopupViewModel>
    {
        public StarterPackagePopup(Context context) : base(context)
        {
            Initialize();
        }

        public StarterPackagePopup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public StarterPackagePopup(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        private void Initialize()
        {
            // Must run before the button lookup, because it sets PopupContent.
            SetPopupContent(Resource.Layout.popup_starter_package);

            var doneButton = PopupContent.FindViewById<GTButton>(Resource.Id.okButton);
            doneButton.Click += OnDoneButtonClicked;

            Bind(doneButton, nameof(GTButton.Title), nameof(StarterPackagePopupViewModel.ConfirmButtonTitle));
        }

        private void OnDoneButtonClicked(object sender, EventArgs eventArgs) => ClosePopup(PopupResult.Done);
    }
}
