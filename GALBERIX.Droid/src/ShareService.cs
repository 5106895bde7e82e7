/*
 * Shares an invite text and link on Android, choosing the channel from SocialNetworkType. WhatsApp
 * and Messenger get a plain-text send intent aimed at their app, Facebook gets a link share
 * dialog, and Other opens the system chooser. Text and URL are joined with a newline on every
 * channel except Facebook, which sends the text as the link's quote.
 */
using Android.Content;
using Android.Widget;
using GALBERIX.Core;
using Xamarin.Facebook.Share.Model;
using Xamarin.Facebook.Share.Widget;
using System;

namespace GALBERIX.Droid
{
    public class ShareService : IShareService
    {
        private readonly Context _context;

        public ShareService(Context context)
        {
            _context = context;
        }

        public void ShareInvite(string url, string text, SocialNetworkType type)
        {
            // A type without a case here is ignored.
            switch (type)
            {
                case SocialNetworkType.WhatsApp:
                    ShareViaWhatsApp(url, text);
                    break;
                case SocialNetworkType.Facebook:
                    ShareViaFacebook(url, text);
                    break;
                case SocialNetworkType.Messenger:
                    ShareViaMessenger(url, text);
                    break;
                case SocialNetworkType.Other:
                    ShareViaOthers(url, text);
                    break;
            }
        }

        private void ShareViaWhatsApp(string url, string text)
        {
            Intent whatsappIntent = new Intent();
            whatsappIntent.SetAction(Intent.ActionSend);
            whatsappIntent.PutExtra(Intent.ExtraText, text + Environment.NewLine + url);
            whatsappIntent.SetType("text/plain");
            // Restricting the intent to one package makes StartActivity throw
            // ActivityNotFoundException when that app is missing, which is turned into a toast.
            whatsappIntent.SetPackage("com.whatsapp");
            try
            {
                _context.StartActivity(whatsappIntent); 
            }
            catch (ActivityNotFoundException)
            {
                Toast.MakeText(_context, "Please Install WhatsApp", ToastLength.Long).Show();
            }
        }

        private void ShareViaFacebook(string url, string text)
        {
            var builder = new ShareLinkContent.Builder();
            builder.SetContentUrl(Android.Net.Uri.Parse(url));
            builder.SetQuote(text);
            // The stored context must be the MainActivity, or the cast throws
            // InvalidCastException; Automatic mode lets the SDK pick how the dialog is shown.
            new ShareDialog((MainActivity)_context).Show(builder.Build(), ShareDialog.Mode.Automatic);
        }

        private void ShareViaMessenger(string url, string text)
        {
            Intent whatsappIntent = new Intent();
            whatsappIntent.SetAction(Intent.ActionSend);
            whatsappIntent.PutExtra(Intent.ExtraText, text + Environment.NewLine + url);
            whatsappIntent.SetType("text/plain");
            // Same intent as the WhatsApp path, addressed to the Messenger package, with its own
            // missing-app toast.
            whatsappIntent.SetPackage("com.facebook.orca");
            try
            {
                _context.StartActivity(whatsappIntent);
            }
            catch (ActivityNotFoundException)
            {
                Toast.MakeText(_context, "Please Install Facebook Messenger", ToastLength.Long).Show();
            }
        }

        private void ShareViaOthers(string url, string text)
        {
            Intent shareIntent = new Intent();
            shareIntent.SetAction(Intent.ActionSend);

            shareIntent.SetType("text/plain");
            shareIntent.AddFlags(ActivityFlags.NewDocument);

            shareIntent.PutExtra(Intent.ExtraText, text + Environment.NewLine + url);

            // The chooser lets the user pick any app that accepts plain text.
            _context.StartActivity(Intent.CreateChooser(shareIntent, string.Empty));
        }
    }
}
