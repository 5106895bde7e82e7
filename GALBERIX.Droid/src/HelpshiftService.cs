/*
 * Opens the Helpshift help screens, identifying the player to Helpshift first when a signed-in
 * user's info can be fetched. ShowHelp checks the login state and loads the user info. It then
 * logs that user in or clears the anonymous user, and builds tags and a metadata dictionary into
 * the config passed to the FAQ screen. HelpSection.None opens the full FAQ list; any other value
 * opens one FAQ whose id is the enum's integer value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Util;
using GALBERIX.Core;
using HelpshiftApi;

namespace GALBERIX.Droid
{
	public class HelpshiftService : IHelpshiftService
	{
		private const string MANAGER_NAME = "Manager Name";
		private const string CLUB_NAME = "Club Name";
		private const string CREATION_DATE = "Creation Date";
		private const string LEAGUE = "League";
		private const string RANK = "Rank";
		private const string LIFETIME_VALUE = "Lifetime Value";
		private const string TOTAL_PURCHASES = "Total Purchases";

		private const string PLATFORM_NAME = "android";

		private const string PAYER = "payer";
		private const string NON_PAYER = "non-payer";
		private const string NEWBIE = "newbie";
		private const string VETERAN = "veteran";
		private const string VIP = "vip";
		private const string NO_LOGIN = "no-login";

		readonly Context _context;

		public HelpshiftService(Context context)
		{
			_context = context;
		}

        public async Task ShowHelp(HelpSection helpSection)
		{
			var credentialService = ComponentFactory.Resolve<ICredentialService>();
            var isLoggedIn = await credentialService.IsLoggedIn();

            HelpshiftUserResponse user = null;
		    
		    if (isLoggedIn)
		    {
				var userService = ComponentFactory.Resolve<IUserService>();
                user = await userService.GetHelpshiftUserInfo(false);
            }
            
            var tags = new List<string> { PLATFORM_NAME };
            var userMetadata = new Dictionary<string, object>();

			// A null user covers a signed-out player and also a signed-in one whose info request
			// returned null; both take the no-login branch.
			if (user != null)
			{
                HelpshiftCore.Login(new HelpshiftUser.Builder(user.UserId.ToString(), "").SetName(user.ManagerName).Build());
                
				tags.Add(user.PurchasesAmount > 0 ? PAYER : NON_PAYER);
				var creationDateUS = user.CreationDate.ParseToDate();

				// Age segments: an account created under 7 days ago is a newbie and one created
				// over 60 days ago is a veteran; an account 30 days old gets neither tag.
				if (creationDateUS > DateTime.UtcNow.AddDays(-7))
				{
					tags.Add(NEWBIE);
				}
				else if (creationDateUS < DateTime.UtcNow.AddDays(-60))
				{
					tags.Add(VETERAN);
				}

				// The comparison is strict, so a lifetime value of exactly 1000 does not earn the
				// vip tag.
				if (user.PurchasesLTV > 1000)
				{
					tags.Add(VIP);
				}
				
				userMetadata.Add(MANAGER_NAME, user.ManagerName);
				userMetadata.Add(CLUB_NAME, user.ClubName);
				userMetadata.Add(CREATION_DATE, user.CreationDate);
				userMetadata.Add(LEAGUE, user.LeagueName);
				userMetadata.Add(RANK, user.UserLevel);
				// N2 formats with group separators and two decimals in the current culture; for
				// example, 1234.5 becomes 1,234.50 EUR under an English culture.
				userMetadata.Add(LIFETIME_VALUE, $"{user.PurchasesLTV:N2} EUR");
				userMetadata.Add(TOTAL_PURCHASES, $"{user.PurchasesAmount:N0}");
			}
			else
			{
				HelpshiftCore.ClearAnonymousUser();
				tags.Add(NO_LOGIN);
			}
			
            var customMetadata = new HelpshiftSupportMetadata(userMetadata, tags.ToArray());
            var config = new HelpshiftAPIConfig.Builder().SetCustomMetadata(customMetadata).SetEnableContactUs(HsEnableContactUs.HsOption).SetEnableFullPrivacy(false).Build();

            if (helpSection == HelpSection.None)
                HelpshiftSupport.ShowFAQs(_context, config);
            else
                HelpshiftSupport.ShowSingleFAQ(((int)helpSection).ToString(), _context, config);
        }
	}
}
