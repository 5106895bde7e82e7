/*
 * Confirm-or-cancel popup in BasePopup's small content area, showing a message with two buttons
 * whose titles and cancel button type come from DialogPopupViewModel. Confirm closes with
 * PopupResult.Done and cancel with PopupResult.Canceled, both through ClosePopup, so the view
 * model's IsPossibleToClose check still applies.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using GALBERIX.Core;
using System;

namespace GALBERIX.Droid
{
    [ViewFor(typeof(DialogPopupViewModel))]
    public class DialogPopup : BasePopup<DialogPopupViewModel>
    {
        public DialogPopup(Context context) : base(context)
        {
            Initialize();
        }

        public DialogPopup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public DialogPopup(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        private void Initialize()
        {
            // Runs after the base constructor has built the frame; PopupContent is set only by
            // this call, so the button lookups must follow it.
            SetSmallPopupContent(Resource.Layout.popup_dialog_text);

            var doneButton = PopupContent.FindViewById<GTButton>(Resource.Id.doneButton);
            var cancelButton = PopupContent.FindViewById<GTButton>(Resource.Id.cancelButton);

            doneButton.Click += OnDoneButtonClicked;
            cancelButton.Click += OnCancelButtonClicked;

            Bind(Resource.Id.popupTextMessage, nameof(TextView.Text), nameof(DialogPopupViewModel.Message));
            Bind(doneButton, nameof(GTButton.Title), nameof(DialogPopupViewModel.ConfirmButtonTitle));
            Bind(cancelButton, nameof(GTButton.Title), nameof(DialogPopupViewModel.CancelButtonTitle));
            Bind(cancelButton, nameof(GTButton.ButtonType), nameof(DialogPopupViewModel.CancelButtonType));
        }

        private void OnDoneButtonClicked(object sender, EventArgs eventArgs) => ClosePopup(PopupResult.Done);

        private void OnCancelButtonClicked(object sender, EventArgs eventArgs) => ClosePopup(PopupResult.Canceled);
    }
}
