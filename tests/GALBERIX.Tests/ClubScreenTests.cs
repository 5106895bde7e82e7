/*
 * Drives the real app through AppFixture's text host. StartWithClub opens the app with a new club,
 * Run sends commands such as tap, type and back, Shows asserts that text is on the screen, and
 * Screen returns the current screen as text. Most tests begin with StartSkipped, which closes the
 * tutorial. The star figures follow from a starting balance of 52: 52 minus 20 per rename, 52
 * minus 5 per negotiation, and 52 plus the tutorial's 10. For the chat test, OtherClient registers
 * a second guest and posts straight to the backend's REST routes, so its message and typing notice
 * reach the app from outside.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Android.Host;
using GALBERIX.Core;
using Newtonsoft.Json;
using Xunit;

namespace GALBERIX.Tests
{
    /// <summary>The Club screen (info, sponsors, inbox, accomplishments), the chat panel, the daily reward and the tutorial, driven through the app.</summary>
    [Collection("Backend")]
    public class ClubScreenTests : IClassFixture<AppFixture>
    {
        readonly AppFixture _app;

        public ClubScreenTests(AppFixture app) => _app = app;

        /// <summary>A new club with the tutorial skipped (the close button, then "Yes").</summary>
        TextHost StartSkipped(string club)
        {
            // The Welcome header marks the tutorial. Closing it asks for confirmation, and "Yes"
            // skips it.
            var app = _app.StartWithClub(club);
            AppFixture.Shows(app, "#headerTitle TextView \"Welcome\"");
            AppFixture.Run(app, "tap btnClose");
            AppFixture.Shows(app, "SkipTutorialTitle");
            AppFixture.Run(app, "tap Yes");
            Gone(app, "#headerTitle");
            return app;
        }

        /// <summary>Waits until the text has left the screen.</summary>
        static void Gone(TextHost app, string text)
        {
            // Polls every 100 ms for up to 20 seconds, then fails if the text is still on the
            // screen.
            for (var until = DateTime.UtcNow.AddSeconds(20); DateTime.UtcNow < until && app.Screen().Contains(text);)
                System.Threading.Thread.Sleep(100);
            Assert.DoesNotContain(text, app.Screen());
        }

        [Fact]
        public void ClubInfoShowsTheMatchesComparesAndRenamesForStars()
        {
            // The using declaration disposes the app host when the test ends.
            using var app = StartSkipped("Club Info FC");
            AppFixture.Shows(app, "#itemText TextView \"Players\"");
            // The next match is the one selected at first.
            AppFixture.Shows(app, "#nextMatchButton Button \"Next match\" [selected]");
            AppFixture.Run(app, "tap previousMatchButton");
            AppFixture.Shows(app, "#previousMatchButton Button \"Last match\" [selected]");
            // From 18:00 (kick-off) for 115 minutes the last match is still running.
            Assert.Matches("#matchInfoLabelStatus TextView \"(\\d+ : \\d+|Live)\"", app.Screen());
            // The strength stars are shown for the home side, then for the away side.
            Assert.Matches("#strengthSHomeStars GTStrengthStarsView\\s+TextView \"★.*\\s+#strengthSAwayStars GTStrengthStarsView\\s+TextView \"★", app.Screen());

            AppFixture.Run(app, "tap nextMatchButton", "tap compareButton");
            AppFixture.Shows(app, "#menuForeign Button \"Comparison\" [selected]");
            AppFixture.Shows(app, "#compareMyClubForeignName TextView \"Club Info FC\"");
            // Opponent first, as the rows give the opponent's value first.
            Assert.Matches("#compareForeignClubName TextView \"[^\"]+\"\\s+#compareMyClubForeignName TextView \"Club Info FC\"", app.Screen());
            AppFixture.Run(app, "tap btnClose");

            // An empty name can't be sent; each rename costs 20 of the 52 stars, the third is refused by the app.
            AppFixture.Run(app, "tap More", "tap ChangeClubName");
            // With no name typed, Done is disabled.
            AppFixture.Shows(app, "#btnDone GTButton (disabled)");
            AppFixture.Run(app, "type entryText Club Info United", "tap btnDone");
            AppFixture.Shows(app, "#clubNameLabel TextView \"Club Info United\"");
            // 52 - 20 = 32 after the first rename.
            AppFixture.Shows(app, "#starsLabel TextView \"32\"");
            AppFixture.Run(app, "tap More", "tap ChangeClubName", "type entryText Club Info City", "tap btnDone");
            AppFixture.Shows(app, "#clubNameLabel TextView \"Club Info City\"");
            AppFixture.Run(app, "tap More", "tap ChangeClubName", "type entryText Club Info Town", "tap btnDone");
            // The third rename needs 20 stars with only 12 left. The app shows the no-stars
            // message, and the club keeps its second name.
            AppFixture.Shows(app, "NoGTStarsMessage");
            AppFixture.Shows(app, "#starsLabel TextView \"12\"");
            Assert.Contains("#clubNameLabel TextView \"Club Info City\"", app.Screen());

            // Dismisses the message, then opens the Equipment screen from the team image.
            AppFixture.Run(app, "tap Ok", "tap teamImage");
            AppFixture.Shows(app, "#titleLabel TextView \"Equipment\"");
        }

        [Fact]
        public void SponsorsNegotiateForStarsAndAccept()
        {
            using var app = StartSkipped("Sponsor Town");
            AppFixture.Run(app, "tap Sponsors");
            AppFixture.Shows(app, "#negotiateButton GTButton");
            AppFixture.Run(app, "tap negotiateButton");
            // 52 - 5 = 47 after one negotiation.
            AppFixture.Shows(app, "#starsLabel TextView \"47\"");
            // The previous value is shown as a signed percentage change.
            Assert.Matches("#previousValue ValueLabel \"\\+\\d+\\.\\d+%\"", app.Screen());

            AppFixture.Run(app, "tap acceptButton");
            AppFixture.Shows(app, "#offerWindow TextView \"ContractUntil\"");
            AppFixture.Shows(app, "#tv_batch TextView \"1\"");
        }

        [Fact]
        public void InboxOpensMailsStepsThroughThemAndDeletes()
        {
            // Braces in the club's name (and so in its mails) are plain text.
            using var app = StartSkipped("Inbox {Rovers}");
            AppFixture.Run(app, "tap Inbox");
            // The squad mail opens in a web view. The next and previous buttons step through the
            // mail list.
            AppFixture.Shows(app, "TextCellView \"The squad\"");
            AppFixture.Run(app, "tap The squad");
            AppFixture.Shows(app, "#mailHtml WebView [From: Assistant manager");
            Assert.Contains("Some contracts end soon", app.Screen());
            AppFixture.Run(app, "tap nextMailButton");
            AppFixture.Shows(app, "Inbox {Rovers} Arena is ready for the season");
            AppFixture.Run(app, "tap previousMailButton");
            AppFixture.Shows(app, "Some contracts end soon");

            // Deleting the open mail moves on to the next one, and the deleted mail leaves the
            // list.
            AppFixture.Run(app, "tap More", "tap Delete");
            AppFixture.Shows(app, "is ready for the season");
            AppFixture.Run(app, "back");
            AppFixture.Shows(app, "TextCellView \"Have fun\"");
            Assert.DoesNotContain("TextCellView \"The squad\"", app.Screen());

            // Mark all read, then delete the read ones: the inbox is empty and says so.
            AppFixture.Run(app, "tap More", "tap MarkRead", "tap More", "tap DeleteRead");
            // With no mails left, the empty-inbox message is shown.
            AppFixture.Shows(app, "#noMailsMessageText");
            Assert.DoesNotContain("TextCellView \"Have fun\"", app.Screen());
        }

        [Fact]
        public void AccomplishmentsListTheClubsAchievements()
        {
            using var app = StartSkipped("Trophy Athletic");
            AppFixture.Run(app, "tap Accomplishments");
            AppFixture.Shows(app, "#prizeNameTextView TextView \"A full squad\"");
            Assert.Contains("#prizeNameTextView TextView \"Playing in League", app.Screen());
        }

        [Fact]
        public async Task ChatShowsHistoryPostsAndGetsAnotherClientsMessageAndTyping()
        {
            using var app = StartSkipped("Chatty United");
            AppFixture.Run(app, "tap chatButton");
            AppFixture.Shows(app, "#textView TextView \"Great match yesterday, well played.\"");
            // The first message shows its sender as a message of another sender does.
            Assert.Contains("#nameTextView", app.Screen().Split("#chatMessageCellView")[1]);
            // Send is disabled while the message box is empty.
            Assert.Contains("#sendButton ImageView (disabled)", app.Screen());

            AppFixture.Run(app, "type editTextMessage Hello, league!", "tap sendButton");
            AppFixture.Shows(app, "#textView TextView \"Hello, league!\"");

            // A second client posts a typing notice and then a message. The app shows each one
            // without any action on its side.
            var other = await OtherClient.Join("Chat Rivals");
            await other.Post("Chat/Typing", new ChatInfo());
            AppFixture.Shows(app, "typing...");
            await other.Post("Chat/Post", new ChatInfo { Message = "Hi from the rivals" });
            AppFixture.Shows(app, "#textView TextView \"Hi from the rivals\"");

            AppFixture.Run(app, "back");
            // Going back closes the chat panel.
            Assert.DoesNotContain("#chatPanel", app.Screen());
        }

        [Fact]
        public void TheTutorialGuidesToTheSponsorsAndEndsWithItsReward()
        {
            // Keeps the tutorial running, unlike StartSkipped.
            using var app = _app.StartWithClub("Tutorial Town");
            // The daily reward came first: 50 + 2 stars.
            AppFixture.Shows(app, "#starsLabel TextView \"52\"");
            AppFixture.Shows(app, "#headerTitle TextView \"Welcome\"");
            AppFixture.Run(app, "tap Next");
            Gone(app, "#headerTitle");
            AppFixture.Run(app, "tap Sponsors");
            AppFixture.Shows(app, "#headerTitle TextView \"Our sponsors\"");
            AppFixture.Run(app, "tap Next");
            AppFixture.Shows(app, "#TextRewardStars TextView \"10\"");
            AppFixture.Run(app, "tap Finish");
            // 52 + 10 = 62 once the reward is paid.
            AppFixture.Shows(app, "#starsLabel TextView \"62\"");
            Assert.DoesNotContain("#headerTitle", app.Screen());
        }

        [Fact]
        public void SkippingAsksFirstAndTheDailyRewardComesOnceADay()
        {
            using (var app = _app.StartWithClub("Skip Rovers"))
            {
                AppFixture.Shows(app, "#headerTitle TextView \"Welcome\"");
                AppFixture.Run(app, "tap btnClose");
                AppFixture.Shows(app, "SkipTutorialTitle");
                // Answering "No" returns to the tutorial.
                AppFixture.Run(app, "tap No");
                AppFixture.Shows(app, "#headerTitle TextView \"Welcome\"");
                AppFixture.Run(app, "tap btnClose", "tap Yes");
                Gone(app, "#headerTitle");
                AppFixture.Shows(app, "#starsLabel TextView \"52\"");
            }
            // fresh: false starts the app again for the same account on the same day.
            using (var app = _app.Start(fresh: false))
            {
                // Logged in again on the same day: no second reward, and the skipped tutorial stays away.
                AppFixture.Shows(app, "#clubNameLabel TextView \"Skip Rovers\"");
                AppFixture.Shows(app, "#starsLabel TextView \"52\"");
                Assert.DoesNotContain("#headerTitle", app.Screen());
            }
        }

        /// <summary>Another user of the game: a guest registered and logged in over the backend's REST routes.</summary>
        sealed class OtherClient
        {
            /// <summary>
            /// One HttpClient shared by every OtherClient.
            /// </summary>
            static readonly HttpClient Http = new HttpClient();
            /// <summary>
            /// Empty until Join stores the login token.
            /// </summary>
            string _token = "";

            /// <summary>
            /// Registers a guest, logs in with login and password, and keeps the token for later
            /// posts.
            /// </summary>
            public static async Task<OtherClient> Join(string club)
            {
                var client = new OtherClient();
                var account = await client.Post<RegisterResponse>("Authentication/Register", new RegisterRequest { IsGuest = true, TeamName = club });
                var auth = await client.Post<AuthResponse>("Authentication/Login", new AuthRequest { Login = account.Login, Password = account.Password, AuthMethod = (int)AuthMethod.LoginAndPassword });
                client._token = auth.Token;
                return client;
            }

            /// <summary>
            /// Posts a request when the caller needs only the status check.
            /// </summary>
            public Task Post(string route, RequestObject request) => Post<ResponseObject>(route, request);

            /// <summary>
            /// Stores the token on the request before signing it, then posts the JSON. The base
            /// address comes from the environment variable and is followed directly by "api/", so
            /// it must end with a slash. Every answer must be OK.
            /// </summary>
            async Task<T> Post<T>(string route, RequestObject request) where T : ResponseObject
            {
                request.Token = _token;
                new CrypterService().Sign(request);
                var body = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                var answer = await Http.PostAsync(Environment.GetEnvironmentVariable(URLHelper.BackendUrlSetting) + "api/" + route, body);
                var response = JsonConvert.DeserializeObject<T>(await answer.Content.ReadAsStringAsync());
                Assert.Equal(ResponseStatus.OK, response.Status);
                return response;
            }
        }
    }
}
