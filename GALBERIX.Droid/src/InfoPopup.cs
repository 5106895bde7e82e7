/*
 * Shows a small informational popup with a message and a single confirm button. The layout is
 * loaded with SetSmallPopupContent, and the button title and message are bound to
 * ConfirmButtonTitle and Message. Tapping the button closes the popup with PopupResult.Done.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using GALBERIX.Core;
using Object = Java.Lang.Object;

namespace GALBERIX.Droid
{
    [ViewForAttribute(typeof(InfoPopupViewModel))]
    public class InfoPopup : BasePopup<InfoPopupViewModel>
    {
        #region Constructor

        public InfoPopup(Context context) : base(context)
        {
            Initialize();
        }

        public InfoPopup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public InfoPopup(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        #endregion

        #region Initialization

        void Initialize()
        {
            SetSmallPopupContent(GALBERIX.Droid.Resource.Layout.InfoPopup);

            // The button is looked up inside PopupContent, so SetSmallPopupContent has to run
            // before this lookup.
            var doneButton = PopupContent.FindViewById<GTButton>(Resource.Id.infoDone);
            doneButton.Click += OnDoneButtonClicked;

            Bind(doneButton, "Title", "ConfirmButtonTitle");
            Bind(Resource.Id.infoText, "Text", "Message");
        }

        #endregion

        #region Listener
        void OnDoneButtonClicked(object sender, EventArgs eventArgs)
        {
            ClosePopup(PopupResult.Done);
        }

        #endregion
    }
}
