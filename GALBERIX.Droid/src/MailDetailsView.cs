/*
 * Shows one mail: the view model's HTML goes into a WebView and a manager portrait into an
 * ImageView, each refreshed from OnPropertyChanged when its property name arrives, while the
 * previous and next buttons are tied to the view model's move commands.
 */
using Android.Content;
using Android.Graphics;
using Android.Webkit;
using Android.Widget;
using GALBERIX.Core;

namespace GALBERIX.Droid
{
    public class MailDetailsView : BaseView<MailDetailsViewModel>
    {
        private readonly WebView _webview;
        private readonly ImageView _manager;

        public MailDetailsView(Context context) : base(context)
        {
            SetContent(Resource.Layout.view_mail_details);
            _webview = FindViewById<WebView>(Resource.Id.mailHtml);
            _manager = FindViewById<ImageView>(Resource.Id.managerImage);
            var moveUpButton = FindViewById<ImageButton>(Resource.Id.previousMailButton);
            var moveDownButton = FindViewById<ImageButton>(Resource.Id.nextMailButton);

            Bind(moveUpButton, ViewModel.MoveUpCommand);
            Bind(moveDownButton, ViewModel.MoveDownCommand);
        }

        /// <summary>
        /// Only MailHtml and ManagerImage are acted on here; any other name gets just the base
        /// handling.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == nameof(ViewModel.MailHtml))
            {
                RenderMail();
            }
            else if (propertyName == nameof(ViewModel.ManagerImage))
            {
                // The resource name is built by prefixing the value, so a ManagerImage of "4"
                // looks up "characters_4".
                _manager.SetImageResource(("characters_" + ViewModel.ManagerImage).GetImageId(Context));
            }
        }

        private void RenderMail()
        {
            _webview.LoadDataWithBaseURL(null, ViewModel.MailHtml, "text/html", "utf-8", null);
        }
    }
}
