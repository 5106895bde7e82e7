/*
 * Social network kinds numbered 0 to 3, with WhatsApp first and Other last.
 */
namespace GALBERIX.Core
{
	public enum SocialNetworkType
	{
		WhatsApp = 0,
		Messenger = 1, 
		Facebook = 2,
		Other = 3
	}
}
