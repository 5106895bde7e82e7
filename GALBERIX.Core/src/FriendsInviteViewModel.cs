/*
 * Builds one command per share channel. Each command binds a SocialNetworkType into the shared
 * Invite call, so the four commands differ only in the channel. Invite passes IShareService the
 * link from URLHelper.MoreAppsUrl and the translated invitation text.
 */
using System.Threading.Tasks;
using System.Windows.Input;

namespace GALBERIX.Core
{
    /// <summary>
    /// Invite friends (Friends_Invite): shares an invitation with the game's store page through
    /// WhatsApp, Messenger, Facebook or another app.
    /// </summary>
    public class FriendsInviteViewModel : BaseViewModel
    {
        private readonly IShareService _shareService;

        public ICommand InviteFriendsViaWhatsAppCommand { get; }
        public ICommand InviteFriendsViaMessengerCommand { get; }
        public ICommand InviteFriendsViaFacebookCommand { get; }
        public ICommand InviteFriendsViaOtherAppsCommand { get; }

        public FriendsInviteViewModel(IShareService shareService)
        {
            _shareService = shareService;

            InviteFriendsViaWhatsAppCommand = new Command(() => Invite(SocialNetworkType.WhatsApp));
            InviteFriendsViaMessengerCommand = new Command(() => Invite(SocialNetworkType.Messenger));
            InviteFriendsViaFacebookCommand = new Command(() => Invite(SocialNetworkType.Facebook));
            InviteFriendsViaOtherAppsCommand = new Command(() => Invite(SocialNetworkType.Other));
        }

        /// <summary>
        /// Nothing is loaded here, so the method returns a completed task rather than being async;
        /// it only sets the translated title.
        /// </summary>
        public override Task Update()
        {
            Title = "InviteFriends".Translate();
            return Task.CompletedTask;
        }

        private void Invite(SocialNetworkType type)
        {
            _shareService.ShareInvite(URLHelper.MoreAppsUrl, "InviteFriendsText".Translate(), type);
        }
    }
}
