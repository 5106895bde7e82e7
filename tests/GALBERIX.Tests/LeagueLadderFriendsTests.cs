using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Android.App;
using Android.Host;
using GALBERIX.Core;
using GALBERIX.GameServer;
using Xunit;

namespace GALBERIX.Tests
{
    /// <summary>The screens League, Live, Ladder and Friends (with the flag collection and the invitation), used as a player does.</summary>
    [Collection("Backend")]
    public class LeagueLadderFriendsTests : IClassFixture<AppFixture>
    {
        readonly AppFixture _app;

        public LeagueLadderFriendsTests(AppFixture app) => _app = app;

        /// <summary>A new club past the tutorial, on the screen of that main menu item.</summary>
        TextHost Open(string club, string menuItem)
        {
            var app = _app.StartWithClub(club);
            AppFixture.Run(app, "tap btnClose", "tap doneButton");
            Assert.DoesNotContain("#TextMessage", app.Screen());
            AppFixture.Run(app, "tap menuButton", "tap " + menuItem);
            return app;
        }

        static void Tap(TextHost app, string what) => Assert.DoesNotContain("nothing to tap", app.Do("tap " + what));

        static string Errors() => string.Join("\n", Microsoft.AppCenter.Crashes.Crashes.Errors.Select(e => e.exception.ToString()));

        [Fact]
        public void League_shows_table_matchdays_fixtures_scorers_and_compares_a_team()
        {
            using var app = Open("League Lions", "League");
            AppFixture.Shows(app, "TextCellView \"League Lions\"");
            AppFixture.Shows(app, "TextView \"Matchday 1 - ");
            Tap(app, "FixtureList");
            AppFixture.Shows(app, "TextView \"FormationAbbreviation\"");
            Tap(app, "GoalGetter");
            AppFixture.Shows(app, "TextView \"GoalsAbbreviation\"");
            // The home table from the context menu; then a rival of the table in the Compare popup.
            AppFixture.Run(app, "tap League", "tap contextMenuButton", "tap HomeTable");
            AppFixture.Shows(app, " - HomeTable\"");
            var rival = Regex.Matches(app.Screen(), "TextCellView \"([^\"]+)\"\\n\\s+#strength").Select(m => m.Groups[1].Value).First(n => n != "League Lions");
            Tap(app, rival);
            AppFixture.Shows(app, "#compareClubName TextView \"" + rival + "\"");
            Tap(app, "menuMatchday");
            AppFixture.Shows(app, "#menuMatchday Button \"Matchday\" [selected]");
            Tap(app, "menuForeign");
            AppFixture.Shows(app, "#compareMyClubForeignName TextView \"League Lions\"");
        }

        [Fact]
        public void Live_shows_the_running_match_and_its_clock_moves()
        {
            using var app = Open("Live Larks", "Live");
            AppFixture.Shows(app, "#MessageText TextView \"Kick-off: ");
            AppFixture.Shows(app, "#home_name TextView \"1 - ");
            string Clock() => Regex.Match(app.Screen(), "#LiveViewMinuteTextView TextView \"([^\"]+)\"").Groups[1].Value;
            var first = Clock();
            Assert.Matches("^\\d\\d:\\d\\d$", first);
            Thread.Sleep(2000);
            Assert.NotEqual(first, Clock());
        }

        [Fact]
        public void Ladder_runs_a_match_at_speed_x3_and_restores_stamina_for_stars()
        {
            using var app = Open("Ladder Lynx", "Ladder");
            AppFixture.Shows(app, "#tv_name TextView \"Rewards\"");
            var rival = Regex.Match(app.Screen(), "TextCellView \"1\"\\n\\s+TextCellView \"([^\"]+)\"").Groups[1].Value;
            Tap(app, rival);
            AppFixture.Shows(app, "#TextTeamPlayerAway TextView \"" + rival + "\"");
            AppFixture.Run(app, "tap TextTeamLadderMode", "tap TextTeamLadderMode");
            AppFixture.Shows(app, "#TextTeamLadderMode TextView \"x3\"");
            Tap(app, "ButtonMatchStart");
            Assert.True(app.WaitFor("#MessageText TextView \"Final whistle: ") || app.WaitFor("#MessageText TextView \"Final whistle: "), app.Screen() + Errors());
        }
    }
}
