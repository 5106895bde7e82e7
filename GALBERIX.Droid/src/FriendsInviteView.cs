/*
 * Invite screen whose four buttons, for WhatsApp, Messenger, Facebook and other apps, are each
 * bound to the matching command on FriendsInviteViewModel; the view holds no logic of its own.
 */
using Android.Content;
using Android.Runtime;
using Android.Widget;
using GALBERIX.Core;

namespace GALBERIX.Droid
{
    public class FriendsInviteView : BaseView<FriendsInviteViewModel>
    {
        public FriendsInviteView(Context context) : base(context)
        {
            SetContent(Resource.Layout.view_friends_invite);
            
            // The lookups search the inflated layout, so this must follow SetContent.
            SetBindings();
        }

        private void SetBindings()
        {
            var sendButton = FindViewById<Button>(Resource.Id.btnInviteWhatsApp);
            Bind(sendButton, ViewModel.InviteFriendsViaWhatsAppCommand);

            var sendButton2 = FindViewById<Button>(Resource.Id.btnInviteMessenger);
            Bind(sendButton2, ViewModel.InviteFriendsViaMessengerCommand);
            
            var sendButton3 = FindViewById<Button>(Resource.Id.btnInviteFacebook);
            Bind(sendButton3, ViewModel.InviteFriendsViaFacebookCommand);
            
            var sendButton4 = FindViewById<Button>(Resource.Id.btnInviteOthers);
            Bind(sendButton4, ViewModel.InviteFriendsViaOtherAppsCommand);
        }
    }
}
