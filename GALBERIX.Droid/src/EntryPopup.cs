/*
 * Text-entry popup in the regular content area: the entryText field is bound to EnteredText, and a
 * single confirm button takes its title, premium style and price from EntryPopupViewModel.
 * Confirming closes with PopupResult.Done.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using GALBERIX.Core;
using System;

namespace GALBERIX.Droid
{
    [ViewFor(typeof(EntryPopupViewModel))]
    public class EntryPopup : BasePopup<EntryPopupViewModel>
    {
        public EntryPopup(Context context) : base(context)
        {
            Initialize();
        }

        public EntryPopup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public EntryPopup(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        private void Initialize()
        {
            SetPopupContent(Resource.Layout.popup_dialog_entry);

            var doneButton = PopupContent.FindViewById<GTButton>(Resource.Id.btnDone);
            doneButton.Click += OnDoneButtonClicked;

            Bind(doneButton, nameof(GTButton.Title), nameof(EntryPopupViewModel.ConfirmButtonTitle));
            Bind(doneButton, nameof(GTButton.IsPremium), nameof(EntryPopupViewModel.IsButtonPremium));
            Bind(doneButton, nameof(GTButton.Value), nameof(EntryPopupViewModel.PriceValue));

            // The button is enabled only while the entered text has a non-whitespace character:
            // null or '   ' disable it, while ' a ' enables it.
            Bind(doneButton, nameof(GTButton.Enabled), nameof(EntryPopupViewModel.EnteredText), x => !string.IsNullOrWhiteSpace((string)x));

            Bind(Resource.Id.messageText, nameof(TextView.Text), nameof(EntryPopupViewModel.Message));
            Bind(Resource.Id.entryText, nameof(EntryPopupViewModel.EnteredText));
        }

        private void OnDoneButtonClicked(object sender, EventArgs eventArgs) => ClosePopup(PopupResult.Done);
    }
}
