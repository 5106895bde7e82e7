/*
 * A popup for entering a login, an email and a password twice, tied to UserDataPopupViewModel.
 * Bind wires the cancel and OK buttons to close the popup with Canceled or Done. It also binds the
 * OK button's Enabled state and the four text fields to the view model.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using GALBERIX.Core;
using System;
using Android.Widget;

namespace GALBERIX.Droid
{
    [ViewFor(typeof(UserDataPopupViewModel))]
    public class UserDataPopup : BasePopup<UserDataPopupViewModel>
    {
        public UserDataPopup(Context context) : base(context)
        {
            Initialize();
        }

        public UserDataPopup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public UserDataPopup(Context context, IAttributeSet attrs,
            int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        private void Initialize()
        {
            SetPopupContent(Resource.Layout.UserDataPopup);
        }

        protected override void Bind()
        {
            // The base binding runs before this popup wires its own controls.
            base.Bind();

            FindViewById(Resource.Id.UserDataPopup_background).Background = null;

            FindViewById<GTButton>(Resource.Id.UserDataPopup_cancel).Click += OnCancelButtonClicked;
            var doneButton = FindViewById<GTButton>(Resource.Id.UserDataPopup_ok);
            doneButton.Title = "Ok".Translate();
            doneButton.Click += OnDoneButtonClicked;

            // OK is enabled only while the view model's IsButtonEnabled is true; the done handler
            // itself checks nothing.
            Bind(doneButton, nameof(doneButton.Enabled), nameof(ViewModel.IsButtonEnabled));
            Bind(Resource.Id.UserDataPopup_login, nameof(ViewModel.Login));
            Bind(Resource.Id.UserDataPopup_email, nameof(ViewModel.Email));
            Bind(Resource.Id.UserDataPopup_password, nameof(ViewModel.Password));
            Bind(Resource.Id.UserDataPopup_repass, nameof(ViewModel.RePassword));
        }

        private void OnCancelButtonClicked(object sender, EventArgs e)
        {
            ClosePopup(PopupResult.Canceled);
        }

        private void OnDoneButtonClicked(object sender, EventArgs e)
        {
            // Closes with Done without reading or checking the field values here.
            ClosePopup(PopupResult.Done);
        }
    }
}
