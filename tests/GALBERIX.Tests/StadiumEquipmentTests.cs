/*
 * Drives the stadium and equipment screens of new clubs through a text host and checks the
 * rendered screen text, then checks the same rules directly against the core's services. The UI
 * tests read the star and money labels once at the start. Later labels are compared with those
 * values minus each step's cost, so the steps in a test depend on their order. The rule tests
 * register a guest club and log in with the saved credentials. They then call the stadium, team
 * and shop services and compare response statuses and resources before and after each call.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.Host;
using GALBERIX.Core;
using Xunit;

namespace GALBERIX.Tests
{
    /// <summary>The stadium (buildings, places, rename, grass, statistics) and the equipment screen, through the text host.</summary>
    [Collection("Backend")]
    public class StadiumEquipmentTests : IClassFixture<AppFixture>
    {
        readonly AppFixture _app;

        public StadiumEquipmentTests(AppFixture app) => _app = app;

        TextHost Open(string club, string menu) => _app.StartOn(club, menu);

        /// <summary>
        /// Reads the starsLabel text as a number; tests take it once and check later labels against
        /// it as a running total.
        /// </summary>
        static int Stars(TextHost app) => AppFixture.Count(app, "starsLabel");

        static int Money(TextHost app) => AppFixture.Count(app, "moneyLabel");

        /// <summary>
        /// Builds the exact screen line for a label, grouping digits with commas in every culture:
        /// Label("moneyLabel", 69820) gives #moneyLabel TextView "69,820".
        /// </summary>
        static string Label(string label, int value) => "#" + label + " TextView \"" + value.ToString("N0", System.Globalization.CultureInfo.InvariantCulture) + "\"";

        [Fact]
        public void Buildings_are_built_with_money_or_stars_locked_while_one_builds_sped_up_and_warned_about_the_office()
        {
            using var app = Open("Stadium Rovers", "Stadium");
            // The star checks below are totals against this start: the speed-up costs 6, the
            // museum 10 more (16) and the parking lot 10 more (26).
            int stars = Stars(app);
            AppFixture.Sees(app, "tap building_fanshop01", "#headerTitle TextView \"Fan shop - Level 2\"");
            AppFixture.Shows(app, "#earningsText TextView \"3,000€  \"");
            Assert.DoesNotContain("#progressPercentageFullScreenLabel", app.Screen());
            // buildButton1 pays in money, as this drop shows; buildButton2 later pays in stars.
            AppFixture.Sees(app, "tap buildButton1", "#moneyLabel TextView \"70,000\"");
            AppFixture.Shows(app, "BuildingView <building_fanshop>");

            // While the fan shop builds, another building shows a lock, and tapping the lock gives
            // the in-progress message instead of a build.
            AppFixture.Sees(app, "tap building_office01", "#lockedImage ImageView");
            AppFixture.Sees(app, "tap lockedImage", "\"BuildingInProgressMessage\"");
            AppFixture.Run(app, "tap infoDone", "tap btnClose");

            AppFixture.Sees(app, "tap building_fanshop", "#speedUpButton GTButton");
            AppFixture.Sees(app, "tap speedUpButton", "\"BuildingSpeedupQuestion\"");
            // Confirming the speed-up takes 6 stars and ends the fan shop's build, which lets its
            // next level be checked against the office.
            AppFixture.Sees(app, "tap doneButton", Label("starsLabel", stars - 6));

            // Level 4 needs the office at level 4: the popup warns and offers no build.
            AppFixture.Sees(app, "tap building_fanshop01", "#infoButton ImageView");
            Assert.DoesNotContain("#buildButton1", app.Screen());
            AppFixture.Sees(app, "tap infoButton", "\"BuildingRequirementText\"");
            AppFixture.Run(app, "tap infoDone", "tap btnClose");

            AppFixture.Sees(app, "tap building_museum00", "#buildButton2 GTButton");
            AppFixture.Shows(app, "#buildingLevelUpText TextView \"+1,500  \"");
            AppFixture.Sees(app, "tap buildButton2", "\"BuildingUpgradeQuestion\"");
            // The museum upgrade is paid in stars: 16 - 6 = 10.
            AppFixture.Sees(app, "tap doneButton", Label("starsLabel", stars - 16));
            AppFixture.Shows(app, "BuildingView <building_museum01>");

            // A parking building counts its spaces.
            AppFixture.Sees(app, "tap building_parking_lot00@1", "#buildingLevelUpText TextView \"+200 spaces  \"");
            AppFixture.Sees(app, "tap buildButton2", "\"BuildingUpgradeQuestion\"");
            AppFixture.Sees(app, "tap doneButton", Label("starsLabel", stars - 26));
            AppFixture.Shows(app, "BuildingView <building_parking_lot01>");

            // A build above the balance: the app's own message, and nothing is spent.
            AppFixture.Sees(app, "tap building_hotel00", "#headerTitle TextView \"Hotel\"");
            AppFixture.Sees(app, "tap buildButton1", "#infoText TextView \"NoMoneyMessage\"");
            AppFixture.Run(app, "tap infoDone", "tap btnClose");
            // The balance is still the 70,000 left after the fan shop build.
            AppFixture.Shows(app, "#moneyLabel TextView \"70,000\"");

            AppFixture.Sees(app, "tap building_stadion01", "#BlockSeats LinearLayout");
            // Two plus taps on the second block, and a plus and a minus on the first, leave a net
            // order of two places, shown as 3,002.
            AppFixture.Run(app, "tap ButtonPlus@2", "tap ButtonPlus@2", "tap ButtonPlus@1", "tap ButtonMinus@1");
            AppFixture.Shows(app, "#TextCurrent TextView \"3,002\"");
            // 4, 9 and 150 € a place; 0.1 € upkeep a place.
            AppFixture.Shows(app, "#TextProfit TextView \"62,018€\"");
            Assert.Contains("#TextCost TextView \"1,102€\"", app.Screen());
            // Building the ordered places takes 180 in money, from 70,000 to 69,820.
            AppFixture.Sees(app, "tap ButtonBuild", "#moneyLabel TextView \"69,820\"");
            // Before any rename, this club's stadium is named after the club plus "Arena".
            AppFixture.Shows(app, "#buildingNameLabel TextView \"Stadium Rovers Arena\"");
        }

        [Fact]
        public void The_stadium_is_renamed_for_stars_its_grass_renewed_for_money_and_its_statistics_show_both()
        {
            using var app = Open("Grass Rovers", "Stadium");
            // Both start values are kept: the rename is checked in stars and the grass renewal in
            // money.
            int stars = Stars(app), money = Money(app);
            AppFixture.Sees(app, "tap contextMenuButton", "\"StadiumRenameTitle\"");
            AppFixture.Sees(app, "tap StadiumRenameTitle", "#entryText TextField");
            // Done stays disabled until a name is typed into the entry.
            Assert.Contains("#btnDone GTButton (disabled)", app.Screen());
            app.Do("type entryText Rovers Park");
            AppFixture.Sees(app, "tap btnDone", "\"StadiumRenameQuestion\"");
            // The rename costs 10 stars.
            AppFixture.Sees(app, "tap doneButton", Label("starsLabel", stars - 10));

            AppFixture.Run(app, "tap contextMenuButton", "tap StadiumRenewGrass");
            // The grass starts at 80.0%; after renewal it shows 100.0% and the renew button is
            // gone, so renewal cannot be repeated at once.
            AppFixture.Shows(app, "#GradientProgressBar_largeTextview TextView \"80.0%\"");
            AppFixture.Sees(app, "tap ButtonRenew", "\"StadiumRenewGrassQuestion\"");
            // The grass renewal costs 10,000 in money.
            AppFixture.Sees(app, "tap doneButton", Label("moneyLabel", money - 10000));
            AppFixture.Shows(app, "\"100.0%\"");
            Assert.DoesNotContain("#ButtonRenew", app.Screen());

            AppFixture.Run(app, "tap btnClose", "tap contextMenuButton", "tap Statistics");
            // The statistics caption carries the new name, so the rename was kept.
            AppFixture.Shows(app, "#statisticsCaption TextView \"Rovers Park\"");
            AppFixture.Shows(app, "#statisticsCaption TextView \"Seats\"");
            Assert.DoesNotContain("\"€ 0\"", app.Screen());
        }

        [Fact]
        public void A_tap_on_the_right_or_bottom_edge_of_a_building_is_outside_it()
        {
            using var app = Open("Edge Rovers", "Stadium");
            var inside = app.OnUi(() =>
            {
                // Walks the whole view tree breadth-first: children are appended to the list while
                // the loop index moves over it, so the loop ends once no new views are added.
                var views = new System.Collections.Generic.List<Android.Views.View> { app.Activity.Window.DecorView };
                for (int i = 0; i < views.Count; i++)
                    for (int c = 0; views[i] is Android.Views.ViewGroup g && c < g.ChildCount; c++)
                        views.Add(g.GetChildAt(c));
                var b = views.OfType<GALBERIX.Droid.Views.BuildingView>().First();
                // Lays the building out at left 10, top 20, right 110 and bottom 80, so it is 100
                // wide and 60 high.
                b.Layout(10, 20, 110, 80);
                // Probes the middle of the right edge (x = 10 + 100 = 110 without translation) and
                // of the bottom edge (y = 20 + 60 = 80). Both must count as outside, so the hit
                // test excludes the right and bottom edges.
                return b.IsTouchInside(b.GetX() + b.Width, b.GetY() + b.Height / 2) || b.IsTouchInside(b.GetX() + b.Width / 2, b.GetY() + b.Height);
            });
            Assert.False(inside);
        }

        [Fact]
        public void Shirts_are_worn_home_or_away_emblems_activated_and_both_bought_for_stars()
        {
            using var app = Open("Shirt Rovers", "Equipment");
            // The start value for the shirt (20) and emblem (15) star costs checked below.
            int stars = Stars(app);
            AppFixture.Shows(app, "#EquipmentItemIcon GTImageView <trikot2>");
            AppFixture.Sees(app, "tap EquipmentHomeButton@2", "#EquipmentAwayButton GTButton (disabled)");
            // One screen snapshot is used for both patterns, so they describe the same moment.
            var mine = app.Screen();
            // trikot2 is home now, trikot1 (home before) away.
            Assert.Matches("<trikot1>\\s+#EquipmentHomeButton GTButton\\s+#button_titleLabel TextView \"Home\"\\s+#EquipmentAwayButton GTButton \\(disabled\\)", mine);
            // \s+ lets each pattern span the indented lines of one item's block.
            Assert.Matches("<trikot2>\\s+#EquipmentHomeButton GTButton \\(disabled\\)", mine);

            AppFixture.Sees(app, "tap EquipmentItemButton@1", "\"BuyShirtsQuestion\"");
            // Buying the shirt costs 20 stars, and the bought shirt then offers a Home button.
            AppFixture.Sees(app, "tap doneButton", Label("starsLabel", stars - 20));
            AppFixture.Shows(app, "<trikot3>\n      #EquipmentHomeButton");

            // trikot8 costs 50 stars, more than are left.
            Assert.True(stars - 20 < 50);
            AppFixture.Sees(app, "tap EquipmentItemButton@5", "\"NoGTStarsMessage\"");
            app.Do("tap Ok");
            // After the refusal no stars are taken.
            AppFixture.Shows(app, Label("starsLabel", stars - 20));

            AppFixture.Sees(app, "tap MyEmblems", "#EquipmentItemIcon GTImageView <wappen02_normal>");
            // An activated emblem's button turns disabled.
            AppFixture.Sees(app, "tap EquipmentItemButton@7", "<wappen02_normal>\n      #EquipmentItemButton GTButton (disabled)");
            AppFixture.Sees(app, "tap BuyEmblems", "<wappen03_normal>\n      #EquipmentItemButton GTButton\n        #button_starImageView");
            AppFixture.Sees(app, "tap EquipmentItemButton@3", "\"BuyEmblemsQuestion\"");
            // The emblem costs 15 stars: 35 - 20.
            AppFixture.Sees(app, "tap doneButton", Label("starsLabel", stars - 35));
            AppFixture.Shows(app, "<wappen03_normal>\n      #EquipmentItemButton GTButton\n        #button_titleLabel TextView \"Activate\"");
        }
    }

    /// <summary>The stand-in's rules under those screens, through the core's services.</summary>
    [Collection("Backend")]
    public class StadiumEquipmentRuleTests : IClassFixture<GameServerFixture>
    {
        public StadiumEquipmentRuleTests(GameServerFixture fixture)
        {
        }

        static T Get<T>() where T : class => ComponentFactory.Resolve<T>();

        static async Task Register(string club)
        {
            var countries = await Get<ICommonService>().GetCountries();
            // Registers a guest, then saves the returned login and password before the
            // argument-free Login call, which needs them already stored.
            var registered = await Get<IRegisterService>().Register(new RegisterRequest { IsGuest = true, TeamName = club, CountryId = countries.Countries[1].Id });
            await Get<ICredentialService>().SaveCredentials(new AuthRequest { Login = registered.Login, Password = registered.Password });
            Assert.Equal(ResponseStatus.OK, (await Get<IAuthService>().Login()).Status);
        }

        [Fact]
        public async Task A_building_waits_for_the_office_and_the_stadium_refuses_bad_orders()
        {
            await Register("Rule Rovers");
            var stadium = Get<INewStadiumService>();
            // Single throws unless exactly one building has the id, so a missing or repeated
            // building fails the test.
            BuildingData Of(StadiumResponse s, Guid id) => s.Buildings.Single(b => b.Id == id);

            var before = await stadium.GetStadium();
            // The fan shop is below the office, so it may be built and shows no warning yet.
            Assert.True(Of(before, Guids.Building_Fanshop).CurrentValue < Of(before, Guids.Building_Office).CurrentValue);
            Assert.False(Of(before, Guids.Building_Fanshop).HasWarning);
            Assert.Equal(ResponseStatus.OK, (await stadium.Build(Guids.Building_Fanshop, true)).Status);
            var after = await stadium.GetStadium();
            // After the build, the fan shop's next level would need a higher office: it gets a
            // warning, and a second build is refused.
            Assert.True(Of(after, Guids.Building_Fanshop).HasWarning);
            Assert.False(Of(after, Guids.Building_Office).HasWarning);
            Assert.NotEqual(ResponseStatus.OK, (await stadium.Build(Guids.Building_Fanshop, true)).Status);

            // The office is not being built, so speeding it up is refused.
            Assert.NotEqual(ResponseStatus.OK, (await stadium.Speedup(Guids.Building_Office)).Status);
            Assert.NotEqual(ResponseStatus.OK, (await stadium.RenameStadium(" ")).Status);
            // Grass renewal works once; the second call at once is refused.
            Assert.Equal(ResponseStatus.OK, (await stadium.RenewGrass()).Status);
            Assert.NotEqual(ResponseStatus.OK, (await stadium.RenewGrass()).Status);
            Assert.NotEqual(ResponseStatus.OK, (await stadium.BuildPlaces(new() { new StadiumPlacesOrder { Id = Guids.Building_StadiumVips, Count = 100000 } }, false)).Status);

            // A seat costs 2.25 stars; the popup shows (and the server takes) 2.
            int stars = (await Get<INewTeamService>().GetMyResources()).GTStars;
            Assert.Equal(ResponseStatus.OK, (await stadium.BuildPlaces(new() { new StadiumPlacesOrder { Id = Guids.Building_StadiumSeats, Count = 1 } }, true)).Status);
            // The stars are read just before the seat order, so the difference is the cost of that
            // one seat alone.
            Assert.Equal(stars - 2, (await Get<INewTeamService>().GetMyResources()).GTStars);
            // Places in three parts are built one after another: the last ends when all their build times have passed.
            var parts = new[] { Guids.Building_StadiumStands, Guids.Building_StadiumSeats, Guids.Building_StadiumVips };
            Assert.Equal(ResponseStatus.OK, (await stadium.BuildPlaces(parts.Select(id => new StadiumPlacesOrder { Id = id, Count = 1 }).ToList(), false)).Status);
            var building = (await stadium.GetStadium()).Buildings.Where(b => b.IsUnderConstruction).ToList();
            // Sequential builds put the latest end about the sum of the build times from now; 2
            // seconds of slack allow for time passed since the request, and 10 is the upper bound.
            Assert.InRange((building.Max(b => b.BuildEndValue) - DateTime.UtcNow).TotalSeconds, building.Sum(b => b.TotalBuildSeconds) - 2, 10);
        }

        [Fact]
        public async Task A_shirt_worn_on_the_other_side_swaps_and_only_owned_items_are_used()
        {
            await Register("Swap Rovers");
            var shop = Get<IShopService>();
            var shirts = await shop.GetEquipment(EquipmentType.Shirt);
            // InUse 1 marks the home shirt and 2 the away shirt; Single requires exactly one of
            // each.
            var home = shirts.MyShirts.Single(s => s.InUse == 1);
            var away = shirts.MyShirts.Single(s => s.InUse == 2);

            // Wearing the home shirt away swaps the pair: the old away shirt becomes home.
            Assert.Equal(ResponseStatus.OK, (await shop.UseEquipment(home.Id, EquipmentType.Shirt, 2)).Status);
            var now = (await shop.GetEquipment(EquipmentType.Shirt)).MyShirts;
            Assert.Equal(2, now.Single(s => s.Id == home.Id).InUse);
            Assert.Equal(1, now.Single(s => s.Id == away.Id).InUse);

            // Shirts[0] comes from the shop list rather than the club's own shirts, and using it
            // is refused; buying a shirt the club already owns is refused too.
            Assert.NotEqual(ResponseStatus.OK, (await shop.UseEquipment(shirts.Shirts[0].Id, EquipmentType.Shirt, 1)).Status);
            Assert.NotEqual(ResponseStatus.OK, (await shop.BuyEquipment(home.Id, EquipmentType.Shirt, home.Cost)).Status);
        }
    }
}
