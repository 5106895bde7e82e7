/*
 * Drives the app through its text host as a player would, opening League, Live, Ladder and Friends
 * for a fresh club and asserting on the rendered screen text. Each test starts its own club
 * through the shared AppFixture, closes the opening popups and moves through the main menu.
 * Regular expressions pull club names out of the screen text, and later taps and checks use those
 * names. One test changes a team's stars in World during the test and then puts them back. A
 * second class calls World directly to check which match Running reports for a team.
 */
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
        /// <summary>
        /// One fixture is shared by all tests of the class, and each test opens a club under its
        /// own name.
        /// </summary>
        readonly AppFixture _app;

        public LeagueLadderFriendsTests(AppFixture app) => _app = app;

        /// <summary>A new club past the tutorial, on the screen of that main menu item.</summary>
        TextHost Open(string club, string menuItem)
        {
            // btnClose and doneButton dismiss the first popups. The check that no #TextMessage is
            // left confirms the menu is reachable before it is tapped.
            var app = _app.StartWithClub(club);
            AppFixture.Run(app, "tap btnClose", "tap doneButton");
            Assert.DoesNotContain("#TextMessage", app.Screen());
            AppFixture.Run(app, "tap menuButton", "tap " + menuItem);
            return app;
        }

        /// <summary>
        /// Do returns the host's reply, and "nothing to tap" means the target is not on screen, so
        /// the test fails at that tap.
        /// </summary>
        static void Tap(TextHost app, string what) => Assert.DoesNotContain("nothing to tap", app.Do("tap " + what));

        /// <summary>Waits until the screen passes the check (as WaitFor does for a text).</summary>
        static void Until(TextHost app, Func<string, bool> check)
        {
            // Polls every 50 ms for up to 10 seconds. The final assert reads the screen again, so
            // a timeout fails with the current screen as its message.
            var until = DateTime.UtcNow.AddSeconds(10);
            while (!check(app.Screen()) && DateTime.UtcNow < until)
                Thread.Sleep(50);
            Assert.True(check(app.Screen()), app.Screen());
        }

        /// <summary>
        /// Joins the exceptions recorded by Crashes into one text, which is added to a failure
        /// message to show app errors.
        /// </summary>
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
            // A scorer's club shows with its logo.
            var scorer = Regex.Match(app.Screen(), "#range TextView \"[^\"]*\"\\n\\s+ImageCellView <(\\w+)_normal>\\n\\s+TextCellView \"([^\"]+)\"");
            Assert.Equal(_app.World.Teams.First(t => t.Name == scorer.Groups[2].Value).Logo, scorer.Groups[1].Value);
            // The home table from the context menu; then a rival of the table in the Compare popup.
            AppFixture.Run(app, "tap League", "tap contextMenuButton", "tap HomeTable");
            AppFixture.Shows(app, " - HomeTable\"");
            // In the home table each club name is followed by a #strength line. The first name
            // that is not the player's own club becomes the rival.
            var rival = Regex.Matches(app.Screen(), "TextCellView \"([^\"]+)\"\\n\\s+#strength").Select(m => m.Groups[1].Value).First(n => n != "League Lions");
            Tap(app, rival);
            AppFixture.Shows(app, "#compareClubName TextView \"" + rival + "\"");
            Tap(app, "menuMatchday");
            // The tab switch is checked by the [selected] marker on the Matchday button.
            AppFixture.Shows(app, "#menuMatchday Button \"Matchday\" [selected]");
            Tap(app, "menuForeign");
            AppFixture.Shows(app, "#compareMyClubForeignName TextView \"League Lions\"");
        }

        [Fact]
        public void Live_shows_the_running_match_and_its_clock_moves()
        {
            using var app = Open("Live Larks", "Live");
            AppFixture.Shows(app, "#MessageText TextView \"Kick-off: ");
            // The pattern requires the second team's shirt to appear before the first team's shirt
            // in the screen text.
            Assert.Matches("#LiveViewTeamTrikot2 GTImageView <trikot\\d>[\\s\\S]*#LiveViewTeamTrikot1 GTImageView <trikot\\d>", app.Screen());
            AppFixture.Shows(app, "#home_name TextView \"1 - ");
            // Reads the minute field as mm:ss. Two seconds later it must differ, which shows the
            // clock moves in real time.
            string Clock() => Regex.Match(app.Screen(), "#LiveViewMinuteTextView TextView \"([^\"]+)\"").Groups[1].Value;
            var first = Clock();
            Assert.Matches("^\\d\\d:\\d\\d$", first);
            Thread.Sleep(2000);
            Assert.NotEqual(first, Clock());
        }

        [Fact]
        public void Ladder_opens_the_default_lineup_which_is_saved_there()
        {
            using var app = Open("Ladder Lineup", "Ladder");
            AppFixture.Run(app, "tap contextMenuButton", "tap Lineup");
            AppFixture.Shows(app, "#LineupFormationTotalStrength");
            Assert.Contains("toast: LineupSaved", AppFixture.Run(app, "tap contextMenuButton", "tap Save"));
        }

        [Fact]
        public void Ladder_runs_a_match_at_speed_x3_and_restores_stamina_for_stars()
        {
            using var app = Open("Ladder Lynx", "Ladder");
            AppFixture.Shows(app, "#tv_name TextView \"Rewards\"");
            // Group 1 is the club in the row whose first cell is "1", skipping any image lines in
            // between. That club is tapped as the opponent.
            var rival = Regex.Match(app.Screen(), "TextCellView \"1\"\\n(?:\\s+\\w+ <[^>\\n]*>\\n)*\\s+TextCellView \"([^\"]+)\"").Groups[1].Value;
            Tap(app, rival);
            AppFixture.Shows(app, "#TextTeamPlayerAway TextView \"" + rival + "\"");
            // Two taps on the mode field step it to x3.
            AppFixture.Run(app, "tap TextTeamLadderMode", "tap TextTeamLadderMode");
            AppFixture.Shows(app, "#TextTeamLadderMode TextView \"x3\"");
            Tap(app, "ButtonMatchStart");
            // Fitness shows 80 once the match has started. The restore steps below are compared
            // against this value.
            AppFixture.Shows(app, "TeamFitness: 80.");
            // Ninety match minutes at a third of a second each.
            Assert.True(app.WaitFor("#MessageText TextView \"Final whistle: ") || app.WaitFor("#MessageText TextView \"Final whistle: "), app.Screen() + Errors());
            Assert.Matches("TextView \"(Victory|Defeat|Draw)\"", app.Screen());
            // With 3 stars the restore is refused by the app; with the stars back it costs 5 of them.
            var team = _app.World.Teams.First(t => t.Name == "Ladder Lynx");
            int had = team.Stars;
            // Stars are set directly on the world's team and later restored from had, so the
            // refusal and the paid restore happen on the same screen.
            team.Stars = 3;
            Tap(app, "ButtonLadderRestore");
            AppFixture.Shows(app, "NoGTStarsMessage");
            AppFixture.Run(app, "tap Ok");
            // The refused restore leaves fitness at 80.
            Assert.Contains("TeamFitness: 80.", app.Screen());
            team.Stars = had;
            int stars = had;
            Tap(app, "ButtonLadderRestore");
            AppFixture.Shows(app, "TeamFitness: 100.0");
            // The label must drop by 5, so a team with 20 stars shows 15.
            AppFixture.Shows(app, $"#starsLabel TextView \"{stars - 5}\"");
            // The team played is no longer offered; the ladder counts the match.
            AppFixture.Run(app, "tap btnClose");
            // After closing, tapping the rival's name answers "nothing to tap".
            Assert.Contains("nothing to tap", app.Do("tap " + rival));
        }

        [Fact]
        public void Friends_requests_challenges_search_by_language_and_compare()
        {
            using var app = Open("Friendly Foxes", "Friends");
            AppFixture.Shows(app, "TextView \"FriendshipRequests: 1\"");
            // Row returns the first club name in a section: the header line starting with the
            // section name, any image lines, then the first TextCellView.
            string Row(string section) => Regex.Match(app.Screen(), "\"" + section + "[^\\n]*\\n(?:\\s+\\w+ <[^>\\n]*>\\n)*\\s+TextCellView \"([^\"]+)\"").Groups[1].Value;
            // A friendship request accepted, a pending invitation withdrawn.
            string asking = Row("FriendshipRequests"), asked = Row("PendingInvites");
            Tap(app, "button_accept_selector @ " + asking);
            // Accepting the one request brings MyFriends to 3.
            AppFixture.Shows(app, "TextView \"MyFriends: 3\"");
            Tap(app, "button_decline_selector @ " + asked);
            // Withdrawing the invite keeps the count at 3 and removes the PendingInvites section.
            // Until is used instead of an immediate check.
            Until(app, screen => screen.Contains("MyFriends: 3") && !screen.Contains("PendingInvites"));
            // The friend's challenge declined; then a friend challenged, whom the bot accepts at once.
            Tap(app, "button_decline_selector @ AcceptSign");
            Until(app, screen => screen.Contains("TextView \"MatchHistory\"") && !screen.Contains("FriendlyMatchRequests"));
            AppFixture.Run(app, "tap Challenge @ " + asking);
            AppFixture.Shows(app, "#popupTextMessage TextView \"CompareChallengeClub\"");
            Tap(app, "doneButton");
            AppFixture.Shows(app, "#multiMainText TextView \"Booked\"");
            // Search with the language filter; a club found is added and compared; a challenge to a non-friend is refused.
            int Found() => Regex.Matches(app.Screen(), "<button_(add|decline)>\\n").Count;
            AppFixture.Run(app, "tap SearchFriends");
            Until(app, screen => Found() > 0);
            int all = Found();
            AppFixture.Run(app, "tap combobox_button", "tap Language_de", "tap FriendsViewSerchButton");
            AppFixture.Shows(app, "#button_titleLabel TextView \"Language_de\"");
            // The German language filter must shrink the result count. Resetting and searching
            // again must bring back the full count.
            Until(app, screen => Found() < all);
            AppFixture.Run(app, "tap FriendsViewResetButton", "tap FriendsViewSerchButton");
            Until(app, screen => Found() == all);
            int adds = Regex.Matches(app.Screen(), "<button_add>").Count;
            Tap(app, "button_add");
            // Adding a club removes exactly one add button from the results.
            Until(app, screen => Regex.Matches(screen, "<button_add>").Count == adds - 1);
            AppFixture.Run(app, "tap FriendsViewResetButton", "type FriendsViewFindFriendInput " + asked, "tap FriendsViewSerchButton");
            AppFixture.Shows(app, "TextCellView \"" + asked + "\"");
            Tap(app, asked);
            AppFixture.Shows(app, "#compareClubName TextView \"" + asked + "\"");
            AppFixture.Run(app, "tap compareBtnChallange", "tap doneButton");
            // The searched club is not a friend, so the challenge is refused with this info text.
            // The friend button then leads to EndFriendship.
            AppFixture.Shows(app, "#infoText TextView \"Only friends can be challenged.\"");
            AppFixture.Run(app, "tap infoDone", "tap compareBtnFriend");
            AppFixture.Shows(app, "TextView \"EndFriendship\"");
        }

        [Fact]
        public void Friends_a_declined_request_stays_unliked_in_the_search()
        {
            using var app = Open("Declining Doves", "Friends");
            AppFixture.Shows(app, "TextView \"FriendshipRequests: 1\"");
            string asking = Regex.Match(app.Screen(), "\"FriendshipRequests[^\\n]*\\n(?:\\s+\\w+ <[^>\\n]*>\\n)*\\s+TextCellView \"([^\"]+)\"").Groups[1].Value;
            AppFixture.Run(app, "tap SearchFriends", "type FriendsViewFindFriendInput " + asking, "tap FriendsViewSerchButton");
            // While the request is still pending, the searched club shows an add button.
            Until(app, screen => screen.Contains("<button_add>\n"));
            AppFixture.Run(app, "tap FriendsList");
            Tap(app, "button_decline_selector @ " + asking);
            Until(app, screen => !screen.Contains("FriendshipRequests"));
            AppFixture.Run(app, "tap SearchFriends");
            // After the request is declined, a fresh search still offers add and shows no decline
            // button for the club.
            Assert.Contains("<button_add>\n", app.Screen());
            Assert.DoesNotContain("<button_decline>\n", app.Screen());
        }

        [Fact]
        public void Friends_menu_opens_the_flag_collection_and_invites_through_the_share_service()
        {
            using var app = Open("Flag Falcons", "Friends");
            AppFixture.Run(app, "tap Challenges", "tap contextMenuButton", "tap FlagCollection");
            // One's own flag and the friends' are collected; the rest are faded.
            AppFixture.Shows(app, "#flagImage ImageView <flag_de>");
            // The own flag shows normally, and the alpha 0.4 line marks a faded flag.
            AppFixture.Shows(app, ", alpha 0.4>");
            AppFixture.Run(app, "back", "tap SearchFriends", "tap contextMenuButton", "tap InviteFriends");
            AppFixture.Shows(app, "#titleLabel TextView \"InviteFriends\"");
            // Without WhatsApp installed, the tap only shows a toast.
            Assert.Contains("toast: Please Install WhatsApp", app.Do("tap btnInviteWhatsApp"));
            // The counts are taken before the taps. Together the two taps must add exactly one
            // share dialog, whose quote is InviteFriendsText, and one started activity.
            int shared = Xamarin.Facebook.Share.Widget.ShareDialog.Shared.Count, started = AppHost.StartedActivities.Count;
            AppFixture.Run(app, "tap btnInviteFacebook", "tap btnInviteOthers");
            Assert.Equal(shared + 1, Xamarin.Facebook.Share.Widget.ShareDialog.Shared.Count);
            Assert.Equal("InviteFriendsText", ((Xamarin.Facebook.Share.Model.ShareLinkContent)Xamarin.Facebook.Share.Widget.ShareDialog.Shared.Last()).Quote);
            Assert.Equal(started + 1, AppHost.StartedActivities.Count);
        }
    }
}

namespace GALBERIX.Tests
{
    /// <summary>The backend stand-in's rules behind the Live screen.</summary>
    public class LiveMatchRulesTests
    {
        [Fact]
        public void A_league_keeps_a_friendly_running_and_a_team_sees_its_own_match_first()
        {
            var w = new World(7);
            var me = w.NewTeam("Rule Rovers", w.Countries[0], false);
            w.Teams.Add(me);
            w.JoinLeague(me);
            // Sums all player goals before Running is called, so the later equal sum shows the
            // friendly adds no league goals.
            int goals = w.PlayerGoals.Values.Sum();

            var running = w.Running(me);
            // For a team just joined to a league, the running match is a played friendly between
            // two other teams, and its home team is from the same league. Repeated calls return
            // the same object.
            Assert.True(running.Friendly && running.Played && running.Home != me.Id && running.Away != me.Id);
            Assert.Contains(running.Home, w.Leagues.First(l => l.Id == me.LeagueId).TeamIds);
            Assert.Same(running, w.Running(me));
            // Its goals are no league goals.
            Assert.Equal(goals, w.PlayerGoals.Values.Sum());

            // Once it is over, the next one kicks off.
            running.Date = w.Now.AddMinutes(-World.LiveMinutes);
            var next = w.Running(me);
            Assert.NotSame(running, next);
            Assert.True(next.Date <= w.Now && next.Date > w.Now.AddMinutes(-1));

            // A match of the team's own that kicked off a while ago is the one shown.
            var own = w.Matches.First(m => m.LeagueId == me.LeagueId && m.Home == me.Id && !m.Played);
            // An unplayed league match of the team's own, dated 30 minutes ago. After Tick,
            // Running returns it instead of the friendly.
            own.Date = w.Now.AddMinutes(-30);
            w.Tick();
            Assert.Same(own, w.Running(me));
        }
    }
}
