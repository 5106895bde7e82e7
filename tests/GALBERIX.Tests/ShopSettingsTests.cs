using System;
using System.Linq;
using System.Threading.Tasks;
using Android.Host;
using GALBERIX.Core;
using GALBERIX.GameServer;
using Xunit;

namespace GALBERIX.Tests
{
    /// <summary>The resource bar, shop, finances, settings, help and notifications, driven through the app.</summary>
    [Collection("Backend")]
    public class ShopSettingsTests : IClassFixture<AppFixture>
    {
        readonly AppFixture _app;

        public ShopSettingsTests(AppFixture app) => _app = app;

        /// <summary>A new club with the tutorial skipped (its close button, then "Yes").</summary>
        TextHost Club(string name)
        {
            var app = _app.StartWithClub(name);
            AppFixture.Run(app, "tap btnClose", "tap doneButton");
            return app;
        }

        /// <summary>The stars the resource bar shows (the daily reward may come in before or after a step).</summary>
        static int Stars(TextHost app) => AppFixture.Count(app, "starsLabel");

        /// <summary>Waits for the resource bar to show that many stars, or two more when the day's reward came in meanwhile.</summary>
        static void ShowsStars(TextHost app, int stars)
        {
            for (int i = 0; i < 100; i++)
            {
                int shown = Stars(app);
                if (shown == stars || shown == stars + 2)
                    return;
                System.Threading.Thread.Sleep(200);
            }
            Assert.Fail($"the resource bar shows {Stars(app)} stars, not {stars}\n" + app.Screen());
        }

        [Fact]
        public void ThePurchaseButtonOpensTheShopAndAStarPackIsNotCredited()
        {
            using var app = Club("Unpaid Rovers");
            AppFixture.Run(app, "tap purchaseButton");
            AppFixture.Shows(app, "#titleLabel TextView \"Shop\"");
            Assert.DoesNotContain("#purchaseButton", app.Screen());

            int stars = Stars(app);
            AppFixture.Run(app, "tap 0.99 EUR");
            AppFixture.Shows(app, "#infoText TextView \"ErrorMessage\"");
            AppFixture.Run(app, "tap infoDone");
            Assert.Equal(stars, Stars(app));
        }

        [Fact]
        public void FreeStarsComeOnceForFacebookAndOnceForAnEmailAndTheFacebookLoginFindsTheClub()
        {
            Environment.SetEnvironmentVariable("GALBERIX_FACEBOOK_USER", "fb-4711");
            try
            {
                using var app = Club("Connected City");
                AppFixture.Run(app, "tap purchaseButton", "tap FreeStars");
                int stars = Stars(app);
                AppFixture.Run(app, "tap Connect");
                AppFixture.Shows(app, "#TextRewardStars TextView \"20\"");
                AppFixture.CloseDonePopups(app);
                ShowsStars(app, stars + 20);

                // Only the e-mail offer is left; passwords that differ keep its Ok button off.
                AppFixture.Run(app, "tap Connect", "type UserDataPopup_email anna@example.org", "type UserDataPopup_password abc123", "type UserDataPopup_repass abc124");
                Assert.Contains("#UserDataPopup_ok GTButton (disabled)", app.Screen());
                AppFixture.Run(app, "type UserDataPopup_repass abc123", "tap UserDataPopup_ok");
                AppFixture.Shows(app, "#TextRewardStars TextView \"10\"");
                AppFixture.CloseDonePopups(app);
                ShowsStars(app, stars + 30);
                Assert.DoesNotContain("\"Connect\"", app.Screen());

                // Logged out with the Facebook button in Settings, the app starts afresh, as a logout does;
                // the Facebook login finds the connected club, not the registration.
                var activity = app.Activity;
                AppFixture.Run(app, "tap menuButton", "tap Settings", "tap facebookButton");
                Assert.NotSame(activity, app.Activity);
                AppFixture.Sees(app, "tap FacebookLoginButton", "#clubNameLabel TextView \"Connected City\"");
            }
            finally
            {
                Environment.SetEnvironmentVariable("GALBERIX_FACEBOOK_USER", null);
            }
        }

        [Fact]
        public void MedipacksAreBoughtWithStarsUntilTheStarsRunOut()
        {
            using var app = Club("Medic Town");
            AppFixture.Run(app, "tap purchaseButton", "tap Medipacks");
            int stars = Stars(app);
            AppFixture.Run(app, "tap 25", "tap doneButton");
            AppFixture.Shows(app, "#medipacksLabel TextView \"20\"");
            AppFixture.Run(app, "tap 25", "tap doneButton");
            AppFixture.Shows(app, "#medipacksLabel TextView \"35\"");
            ShowsStars(app, stars - 50);

            AppFixture.Run(app, "tap 25");
            AppFixture.Shows(app, "#popupTextMessage TextView \"NoGTStarsMessage\"");
            Assert.Contains("#medipacksLabel TextView \"35\"", app.Screen());
        }

        [Fact]
        public void FinancesShowTheHistoryChartsAndTheDaysBookings()
        {
            using var app = Club("Ledger United");
            AppFixture.Run(app, "tap menuButton", "tap Finance");
            AppFixture.Shows(app, "#ChartView3 ChartView [");
            Assert.Contains("TextCellView \"Total\"", app.Screen());

            AppFixture.Run(app, "tap contextMenuButton", "tap Income");
            AppFixture.Shows(app, "#ChartView ChartView [");
            Assert.DoesNotContain("#ChartView3", app.Screen());

            AppFixture.Run(app, "tap Yesterday");
            AppFixture.Shows(app, "TextCellView \"Tickets\"");
            AppFixture.Run(app, "tap Tickets");
            AppFixture.Shows(app, "TextCellView \"        Match");
        }

        [Fact]
        public void SettingsKeepTheSwitchesAndSaveThePushSwitchesOnTheServer()
        {
            using (var app = Club("Switch Rovers"))
            {
                AppFixture.Run(app, "tap menuButton", "tap Settings");
                AppFixture.Shows(app, " (1) - 1.0.0\"");
                Assert.Contains("browser: ", app.Do("tap More apps"));
                Assert.DoesNotContain("#contextMenuButton", app.Screen());
                AppFixture.Run(app, "tap switchMusic", "tap Notifications", "tap toggleMatchResult");
                AppFixture.Shows(app, "toast: ChangesSaved");

                AppFixture.Run(app, "tap Settings", "tap changeUserButton", "type UserDataPopup_login Coach Rover", "tap UserDataPopup_ok");
                AppFixture.Shows(app, "#userNameLabel TextView \"Coach Rover\"");
            }
            using (var app = _app.Start(fresh: false))
            {
                AppFixture.Shows(app, "#clubNameLabel TextView \"Switch Rovers\"");
                AppFixture.Run(app, "tap menuButton", "tap Settings");
                AppFixture.Shows(app, "#switchMusic GTSwitcher\n");
                Assert.Contains("#toggleMatchResult GTSwitcher\n", app.Screen());
                Assert.Contains("#toggleIncompleteLineup GTSwitcher [selected]", app.Screen());
                Assert.Contains("#toggleAuctionLastDay GTSwitcher [selected]", app.Screen());
            }
        }

        [Fact]
        public void AnAdminHasTheAdminMenuAndLogsOut()
        {
            Environment.SetEnvironmentVariable(AccountRoutes.AdminsSetting, "coach_admin");
            try
            {
                using var app = _app.Start();
                AppFixture.Run(app, "tap NewPlayerButton", "type registerNewPlayerNicknameEditText coach_admin", "type registerNewPlayerEmailEditText admin@example.org",
                    "type registerNewPlayerPasswordEditText secret12", "type registerNewPlayerRePasswordEditText secret12", "tap registerButton",
                    "type quickStartTeamName Admin Athletic", "tap quickStartCountryLogo", "tap Spain", "tap startButton");
                AppFixture.Shows(app, "#clubNameLabel TextView \"Admin Athletic\"");
                AppFixture.Run(app, "tap btnClose", "tap doneButton", "tap menuButton", "tap Settings", "tap contextMenuButton");
                AppFixture.Shows(app, "TextView \"ResetTutorial\"");

                AppFixture.Run(app, "tap SwitchServer");
                AppFixture.Shows(app, "Switch server to STAGE?");
                AppFixture.Run(app, "tap cancelButton", "tap contextMenuButton", "tap Logout");
                AppFixture.Shows(app, "#LoginButton Button");

                // The next user meets a new start: the tour for the new club.
                AppFixture.Run(app, "tap QuickStartButton", "type quickStartTeamName Next Rovers", "tap quickStartCountryLogo", "tap Germany", "tap startButton");
                AppFixture.Shows(app, "#headerTitle TextView \"Welcome\"");
            }
            finally
            {
                Environment.SetEnvironmentVariable(AccountRoutes.AdminsSetting, null);
            }
        }

        [Fact]
        public void HelpOpensTheScreensSectionWithTheUsersInfo()
        {
            using var app = Club("Helpful Harriers");
            var screen = AppFixture.Run(app, "tap helpButton");
            Assert.Contains($"support: FAQ {(int)HelpSection.Club_Overview} {{Manager Name: Guest", screen);
            Assert.Contains("Club Name: Helpful Harriers, Creation Date: ", screen);
            Assert.Contains("tags android,non-payer,newbie", screen);

            screen = AppFixture.Run(app, "tap purchaseButton", "tap helpButton");
            Assert.Contains($"support: FAQ {(int)HelpSection.Shop_Overview} ", screen);

            screen = AppFixture.Run(app, "tap menuButton", "tap Support");
            Assert.Contains($"support: FAQ {(int)HelpSection.Contents} ", screen);
            Assert.DoesNotContain("#mainMenu ", screen);
        }

        [Fact]
        public void RemindersAreScheduledAndFiredAndAPushIsShownAtTheSide()
        {
            using var app = Club("Reminder Rangers");
            Assert.Contains("id=Inactivity-1", app.Do("alarms"));

            // The return-invite switch takes the inactivity reminders off and on again at once.
            AppFixture.Run(app, "tap menuButton", "tap Settings", "tap Notifications", "tap toggleReturnInvite");
            var alarms = app.Do("alarms");
            Assert.DoesNotContain("Inactivity", alarms);
            Assert.Contains("id=SeasonEnd1", alarms);
            AppFixture.Run(app, "tap toggleReturnInvite");
            Assert.Contains("id=Inactivity-3", app.Do("alarms"));

            var screen = app.Do("fire 3.1");
            Assert.Contains("#tv_title TextView \"LocalNotificationInactive1Title\"", screen);
            Assert.DoesNotContain("Inactivity-1", app.Do("alarms"));

            screen = app.Do("push Match result | You won 2:1");
            Assert.Contains("#tv_title TextView \"Match result\"", screen);
            Assert.Contains("#tv_text TextView \"You won 2:1\"", screen);
        }
    }

    /// <summary>The server rules the shop, settings and help rest on.</summary>
    [Collection("Backend")]
    public class ShopServerRulesTests : IClassFixture<GameServerFixture>
    {
        public ShopServerRulesTests(GameServerFixture fixture)
        {
        }

        static T Get<T>() where T : class => ComponentFactory.Resolve<T>();

        static async Task Manager(string login, string club)
        {
            var countries = await Get<ICommonService>().GetCountries();
            var registered = await Get<IRegisterService>().Register(new RegisterRequest { AuthMethod = 0, Login = login, Password = Get<ICrypterService>().CreateMD5("secret"), TeamName = club, CountryId = countries.Countries[0].Id });
            Assert.Equal(ResponseStatus.OK, registered.Status);
            Assert.Equal(ResponseStatus.OK, (await Get<IAuthService>().Login(login, "secret")).Status);
        }

        [Fact]
        public async Task Medipacks_cost_stars_and_star_packs_are_not_sold_for_stars()
        {
            await Manager("Coach Shopper", "Shoppers FC");
            var shop = Get<IShopService>();
            var products = (await shop.GetProducts()).Products;
            Assert.Equal(new[] { 0, 1, 2 }, products.Select(p => p.Section).Distinct().OrderBy(s => s));
            var medipacks = products.First(p => p.Section == 2);
            var before = await Get<INewTeamService>().GetMyResources();

            Assert.Equal(ResponseStatus.OK, (await shop.BuyProduct(medipacks)).Status);
            var after = await Get<INewTeamService>().GetMyResources();
            Assert.Equal(before.GTStars - (long)medipacks.Cost, after.GTStars);
            Assert.Equal(before.Medipacks + medipacks.Medipacks, after.Medipacks);

            Assert.Equal(ResponseStatus.InvalidRequest, (await shop.BuyProduct(products.First(p => p.Section == 0))).Status);
            var expensive = products.Last(p => p.Section == 2);
            while ((await Get<INewTeamService>().GetMyResources()).GTStars >= expensive.Cost)
                Assert.Equal(ResponseStatus.OK, (await shop.BuyProduct(expensive)).Status);
            var refused = await shop.BuyProduct(expensive);
            Assert.Equal(ResponseStatus.OperationForbidden, refused.Status);
            Assert.Contains("Not enough stars", refused.ErrorMessage);
        }

        [Fact]
        public async Task Only_a_login_named_in_the_admins_setting_is_an_admin()
        {
            Environment.SetEnvironmentVariable(AccountRoutes.AdminsSetting, "someone, Coach Boss");
            try
            {
                await Manager("Coach Boss", "Boss Town");
                Assert.True(Get<IAuthService>().IsAdmin);
                await Manager("Coach Plain", "Plain Town");
                Assert.False(Get<IAuthService>().IsAdmin);
            }
            finally
            {
                Environment.SetEnvironmentVariable(AccountRoutes.AdminsSetting, null);
            }
        }

        [Fact]
        public async Task The_help_info_names_the_manager_club_and_league()
        {
            await Manager("Coach Helper", "Helper Rovers");
            var info = await Get<IUserService>().GetHelpshiftUserInfo(true);
            Assert.Equal("Coach Helper", info.ManagerName);
            Assert.Equal("Helper Rovers", info.ClubName);
            Assert.False(string.IsNullOrEmpty(info.LeagueName));
            Assert.True(info.CreationDate.ParseToDate() > DateTime.UtcNow.AddDays(-1));
            Assert.NotEqual(Guid.Empty, info.UserId);
            Assert.Equal(0, info.PurchasesAmount);
        }
    }
}
