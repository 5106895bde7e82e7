/*
 * Declares sharing an invite url and text to a chosen SocialNetworkType.
 */
namespace GALBERIX.Core
{
    public interface IShareService
    {
        void ShareInvite(string url, string text, SocialNetworkType type);
    }
} 
