/*
 * Runs end-to-end tests of the client core's services against a game backend hosted in the same
 * process. The fixture first picks a free loopback port and starts the host on it. It then points
 * the backend URL setting and the Xamarin Essentials data directory at that port and at a fresh
 * temporary folder. Last, it registers real service implementations, plus recording or no-op
 * doubles for popups, device and notifications, in one container that it hands to
 * ComponentFactory. Each test resolves its services through that shared container, mostly starts
 * by registering and logging in a new guest club, and checks the outcome through the same
 * services.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using GALBERIX.Core;
using GALBERIX.GameServer;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.SignalR.Client;
using Xunit;

namespace GALBERIX.Tests
{
    /// <summary>
    /// The game backend stand-in started in-process, with the core's own services as its client.
    /// </summary>
    public sealed class GameServerFixture : IAsyncLifetime
    {
        /// <summary>
        /// Set once the host has started in InitializeAsync and disposed in DisposeAsync.
        /// </summary>
        public WebApplication Server;
        /// <summary>
        /// One instance is shared with every test, so a test can check which error texts the
        /// services sent to the popup service; the list is not cleared between tests, so entries
        /// from earlier tests stay in it.
        /// </summary>
        public readonly TestPopups Popups = new TestPopups();
        /// <summary>
        /// Created when the fixture is constructed, before InitializeAsync runs, and removed with
        /// everything in it in DisposeAsync; it reaches the services through the
        /// XAMARIN_ESSENTIALS_DATA_DIR variable.
        /// </summary>
        readonly string _data = System.IO.Directory.CreateTempSubdirectory("gameserver").FullName;

        public async Task InitializeAsync()
        {
            // Binding to port 0 lets the operating system choose a free port; the listener is
            // stopped at once so the host can bind the same number, and another process could take
            // it in that short gap.
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            int port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            Server = await GameServerHost.StartAsync(port);
            // Set only after the host is listening, so services resolved later send their calls to
            // it; the value ends with a slash.
            Environment.SetEnvironmentVariable(URLHelper.BackendUrlSetting, $"http://127.0.0.1:{port}/");
            Environment.SetEnvironmentVariable("XAMARIN_ESSENTIALS_DATA_DIR", _data);

            // Popups, device and notifications are registered as ready-made instances, and the
            // rest by implementation type so the container builds them along with their
            // dependencies.
            var c = new SimpleInjectorService();
            c.Register<IPopupService>(Popups);
            c.Register<IDeviceService>(new TestDevice());
            c.Register<INotificationManager>(new TestNotifications());
            c.Register<ICrypterService, CrypterService>();
            c.Register<ICredentialService, BaseCredentialService>();
            c.Register<IAuthService, AuthService>();
            c.Register<IRegisterService, RegisterService>();
            c.Register<ICommonService, CommonService>();
            c.Register<INewTeamService, NewTeamService>();
            c.Register<IResourceService, ResourceService>();
            c.Register<ISponsorService, SponsorService>();
            c.Register<IChatService, ChatService>();
            c.Register<ITutorialService, TutorialService>();
            c.Register<IUserService, UserService>();
            c.Register<IShopService, ShopService>();
            c.Register<ISquadService, SquadService>();
            c.Register<INewStadiumService, NewStadiumService>();
            c.Register<IMyTransfermarketService, MyTransfermarketService>();
            // From here on, ComponentFactory.Resolve in the tests hands out services from this
            // container, so all tests in the class share the same service instances and their
            // state, such as the auth token.
            ComponentFactory.SetContainer(c);
        }

        /// <summary>
        /// Stops the host before deleting the data folder and its contents.
        /// </summary>
        public async Task DisposeAsync()
        {
            await Server.DisposeAsync();
            System.IO.Directory.Delete(_data, true);
        }
    }

    /// <summary>
    /// Classes in the same xUnit collection do not run in parallel with each other, which matters
    /// here because the fixture sets process-wide environment variables and a global container.
    /// </summary>
    [Collection("Backend")]
    public class GameServerTests : IClassFixture<GameServerFixture>
    {
        readonly GameServerFixture _f;

        public GameServerTests(GameServerFixture fixture) => _f = fixture;

        /// <summary>
        /// Resolves from the container the fixture installed, so every test in the class gets the
        /// same instances.
        /// </summary>
        static T Get<T>() where T : class => ComponentFactory.Resolve<T>();

        /// <summary>QuickStart as a guest: register, keep the server-made credentials, log in from them.</summary>
        async Task<RegisterResponse> RegisterGuest(string club)
        {
            var countries = await Get<ICommonService>().GetCountries();
            // Takes the second country, so the list must hold at least two entries; for a guest
            // the server makes the login and the password and returns them.
            var registered = await Get<IRegisterService>().Register(new RegisterRequest { IsGuest = true, TeamName = club, CountryId = countries.Countries[1].Id });
            Assert.Equal(ResponseStatus.OK, registered.Status);
            // Storing the returned pair lets the parameterless Login read it back; if either step
            // does not answer OK, the calling test fails at this point.
            await Get<ICredentialService>().SaveCredentials(new AuthRequest { Login = registered.Login, Password = registered.Password });
            Assert.Equal(ResponseStatus.OK, (await Get<IAuthService>().Login()).Status);
            return registered;
        }

        [Fact]
        public async Task A_guest_registers_logs_in_and_reads_the_club_screen()
        {
            var countries = await Get<ICommonService>().GetCountries();
            // RegisterGuest picks index 1, so at least two countries are needed.
            Assert.True(countries.Countries.Count > 1);
            await RegisterGuest("Test Guests FC");

            var resources = Get<IResourceService>();
            // The Money, GTStars and Medipacks properties are read after UpdateAsync has refreshed
            // them.
            await resources.UpdateAsync();
            Assert.True(resources.Money > 0 && resources.GTStars > 0 && resources.Medipacks > 0);

            var sponsors = await Get<ISponsorService>().GetSponsors();
            // The main sponsor must offer three amounts, and the main and secondary offers must
            // carry different ids.
            Assert.Equal(3, sponsors.Main.Amounts.Length);
            Assert.NotEqual(sponsors.Main.OfferId, sponsors.Secondary.OfferId);

            var team = Get<INewTeamService>();
            // A brand-new club is expected to start with seeded mail and accomplishments, more
            // than eleven players, and a last match that already has a score.
            Assert.True((await team.GetMyMail()).Mails.Count > 1);
            Assert.True((await team.GetMyAccomplishments()).Accomplishments.Count > 1);
            var info = await team.GetMyTeamExtendedInfo();
            Assert.Equal("Test Guests FC", info.TeamData.Name);
            Assert.NotNull(info.TeamData.UserData);
            Assert.True(info.TeamData.PlayersCount > 11);
            Assert.True(info.LastMatch.HasScore && info.LastMatch.MyTeam > 0);
            Assert.False(info.NextMatch.HasScore);
            // The next match has no score yet and is dated after now, with both sides compared in
            // UTC.
            Assert.True(info.NextMatch.DateValue > DateTime.UtcNow);

            var chat = await Get<IChatService>().GetChatHistory();
            Assert.NotEqual(Guid.Empty, chat.UserId);
            // Every seeded chat message must be dated less than three days ago.
            Assert.True(chat.Messages.Length > 1 && chat.Messages.All(m => m.DateValue > DateTime.UtcNow.AddDays(-3)));

            // A fresh account starts at the first step of the general tutorial.
            Assert.Equal("General#1", (await Get<ITutorialService>().GetTutorial()).CurrentStep.TopicID);
            // The first claim pays out a positive amount, and a second claim made right after it
            // returns 0.
            Assert.True(await Get<IUserService>().ClaimDailyReward() > 0);
            Assert.Equal(0, await Get<IUserService>().ClaimDailyReward());
        }

        [Fact]
        public async Task A_manager_logs_in_with_the_password_and_a_wrong_one_is_refused()
        {
            var register = Get<IRegisterService>();
            // Before registration the login is reported as free (OK); once registered, VerifyLogin
            // must answer with a status other than OK.
            Assert.Equal(ResponseStatus.OK, (await register.VerifyLogin("Coach Carter")).Status);
            var countries = await Get<ICommonService>().GetCountries();
            // Register receives the MD5 that the crypter makes, while Login below receives the
            // plain text, so Login has to produce the same hash for the right password to pass.
            var md5 = Get<ICrypterService>().CreateMD5("secret");
            var registered = await register.Register(new RegisterRequest { AuthMethod = 0, Login = "Coach Carter", Password = md5, TeamName = "Carter Rovers", CountryId = countries.Countries[0].Id });
            Assert.Equal(ResponseStatus.OK, registered.Status);
            Assert.NotEqual(ResponseStatus.OK, (await register.VerifyLogin("Coach Carter")).Status);

            var auth = Get<IAuthService>();
            var wrong = await auth.Login("Coach Carter", "guess");
            // A wrong password must come back as AuthenticationError with a message that is not
            // empty.
            Assert.Equal(ResponseStatus.AuthenticationError, wrong.Status);
            Assert.False(string.IsNullOrEmpty(wrong.ErrorMessage));
            var right = await auth.Login("Coach Carter", "secret");
            Assert.Equal(ResponseStatus.OK, right.Status);
            // After the right log-in, the team calls act on this manager's club.
            Assert.Equal("Carter Rovers", (await Get<INewTeamService>().GetMyTeamInfo()).TeamData.Name);
        }

        [Fact]
        public async Task A_stale_token_is_answered_unauthorized_and_the_client_logs_in_again()
        {
            await RegisterGuest("Stale Token United");
            var auth = Get<IAuthService>();
            // Keeps the token from the first log-in, logs in again to get a new one, and then puts
            // the old token back so that the next call goes out with a token the server no longer
            // takes.
            string stale = auth.Token;
            Assert.Equal(ResponseStatus.OK, (await auth.Login()).Status);
            auth.Token = stale;

            // This call must still answer OK; the client is expected to meet the unauthorized
            // reply by logging in again, which leaves a token different from the stale one.
            var resources = await Get<INewTeamService>().GetMyResources();

            Assert.Equal(ResponseStatus.OK, resources.Status);
            Assert.NotEqual(stale, auth.Token);
        }

        [Fact]
        public async Task Changes_stick_and_a_spend_above_the_balance_is_refused()
        {
            await RegisterGuest("Sticky Athletic");
            var team = Get<INewTeamService>();
            var squad = Get<ISquadService>();
            // Balances taken before the changes, so the exact cost of each change can be measured.
            var before = await team.GetMyResources();

            Assert.Equal(ResponseStatus.OK, (await team.ChangeTeamName("Sticky City")).Status);
            var players = (await squad.GetPlayers()).Players;
            // The first injured player; the check below expects healing to cost as many medipacks
            // as the player's Injured value.
            var injured = players.First(p => p.Injured > 0);
            Assert.Equal(ResponseStatus.OK, (await squad.HealPlayer(injured.ID)).Status);
            var sold = players.First(p => !p.IsForSale);
            Assert.Equal(ResponseStatus.OK, (await squad.SellPlayer(sold.ID)).Status);
            // Builds the fan shop with false as the second argument; the check below expects that
            // building to be under construction afterwards.
            Assert.Equal(ResponseStatus.OK, (await Get<INewStadiumService>().Build(Guids.Building_Fanshop, false)).Status);

            var after = await team.GetMyResources();
            Assert.Equal("Sticky City", (await team.GetMyTeamExtendedInfo()).TeamData.Name);
            // Only the rename may change the star balance among these steps: with 100 stars before
            // and a RenameTeamCost of 20, exactly 80 must remain.
            Assert.Equal(before.GTStars - ClubRoutes.RenameTeamCost, after.GTStars);
            Assert.Equal(before.Medipacks - injured.Injured, after.Medipacks);
            var now = (await squad.GetPlayers()).Players;
            Assert.DoesNotContain(now, p => p.ID == sold.ID);
            Assert.Equal(0, now.Single(p => p.ID == injured.ID).Injured);
            Assert.True((await Get<INewStadiumService>().GetStadium()).Buildings.Single(b => b.Id == Guids.Building_Fanshop).IsUnderConstruction);

            // An upgrade meant to cost more stars than the club has; it must be refused as
            // OperationForbidden with a message that mentions stars, that message must reach the
            // popup service, and the star balance must stay the same.
            var refused = await squad.UpgradePlayer(now[0].ID, now[0].Strength + 50, 500);
            Assert.Equal(ResponseStatus.OperationForbidden, refused.Status);
            Assert.Contains("stars", refused.ErrorMessage);
            Assert.Contains(refused.ErrorMessage, _f.Popups.Errors);
            Assert.Equal(after.GTStars, (await team.GetMyResources()).GTStars);
        }

        [Fact]
        public async Task A_purchase_the_server_did_not_see_paid_is_refused()
        {
            await RegisterGuest("Unpaid Orders FC");
            var stars = (await Get<INewTeamService>().GetMyResources()).GTStars;

            // The order id, product and token are made up, so the server has no paid purchase to
            // match; it must refuse with a message and credit no stars.
            var verified = await Get<IShopService>().VerifyPurchase("GPA.0000-1111", "stars_100", "token");

            Assert.NotEqual(ResponseStatus.OK, verified.Status);
            Assert.False(string.IsNullOrEmpty(verified.ErrorMessage));
            Assert.Equal(stars, (await Get<INewTeamService>().GetMyResources()).GTStars);
        }

        [Fact]
        public async Task A_chat_post_reaches_another_connection_through_the_hub()
        {
            await RegisterGuest("Chatty Rovers");
            // Completed by the first Post event that reaches the second connection; TrySetResult
            // ignores any later ones.
            var arrived = new TaskCompletionSource<(Guid User, ChatMessage Message)>();
            // A second SignalR connection to the chat hub, opened outside the container's
            // services, acts as another reader.
            await using var other = new HubConnectionBuilder().WithUrl($"{URLHelper.NewBackendUrl}/chat").Build();
            // The handler is attached before StartAsync so that no broadcast can arrive unhandled.
            other.On<Guid, ChatMessage>("Post", (user, message) => arrived.TrySetResult((user, message)));
            await other.StartAsync();

            var chat = Get<IChatService>();
            Assert.Equal(ResponseStatus.OK, (await chat.Post("Anyone up for a friendly?")).Status);

            // Waits at most ten seconds; WaitAsync throws a TimeoutException if the post never
            // arrives.
            var (userId, post) = await arrived.Task.WaitAsync(TimeSpan.FromSeconds(10));
            var history = await chat.GetChatHistory();
            // The broadcast carries the poster's user id, which must match the id the history
            // reports for this client, and the history must mark the same message as this client's
            // own.
            Assert.Equal(history.UserId, userId);
            Assert.Equal("Anyone up for a friendly?", post.Message);
            Assert.False(string.IsNullOrEmpty(post.Name));
            Assert.Contains(history.Messages, m => m.Id == post.Id && m.IsMine);
        }

        [Fact]
        public async Task A_bid_reaches_the_auction_hub()
        {
            await RegisterGuest("Bidders United");
            var bids = new TaskCompletionSource<Core.Json.JsonRealtimeBid>();
            // The live bid service keeps its own hub connection; the first BidUpdated event
            // completes the task with the bid info.
            var live = new TransfermarketBidService();
            live.BidUpdated += (sender, e) => bids.TrySetResult(e.BidInfo);
            // Connected before the bid is placed, so the broadcast cannot be missed.
            await live.Connect();
            var market = Get<IMyTransfermarketService>();
            // A budget of ten million is meant to make the search return a lot; First throws if it
            // returns none.
            var lot = (await market.Search(new TransfermarketInfo { Budget = 10000000 })).Players.First();

            Assert.Equal(ResponseStatus.OK, (await market.PlaceBid(lot.ID)).Status);

            var bid = await bids.Task.WaitAsync(TimeSpan.FromSeconds(10));
            // The broadcast must name the lot and the bidding club, and the lot's details must
            // show this client's bid at the broadcast amount.
            Assert.Equal(lot.ID, bid.AuctionID);
            Assert.Equal("Bidders United", bid.BidTeamName);
            var details = await market.GetDetails(lot.ID);
            Assert.True(details.AuctionPlayer.IsMyBid);
            Assert.Equal(bid.Bid, details.AuctionPlayer.Bid);
        }
    }

    /// <summary>
    /// Answers every yes/no prompt with yes, either by running the yes action or by returning true.
    /// It records the text of each error it is asked to show and does nothing for the other calls,
    /// so services that prompt never wait on a user during a test.
    /// </summary>
    public class TestPopups : IPopupService
    {
        public readonly List<string> Errors = new List<string>();

        public void DisplayNoGTStars() { }
        public void DisplayNoMoney() { }
        public void DisplayNoMedipacks() { }
        public void ShowYesNoMessage(string title, string message, Action yesEvent) => yesEvent?.Invoke();
        public void ShowYesNoMessage(string title, string message, string yesText, string noText, Action yesEvent, Action noEvent, Character character = Character.Coach) => yesEvent?.Invoke();
        public Task<bool> ShowYesNoMessageAsync(string title, string message, Character character = Character.Coach) => Task.FromResult(true);
        public void ShowErrorMessage(string message = "", Character character = Character.Coach) => Errors.Add(message);
        public Task ShowErrorMessageAsync(string message = "", Character character = Character.Coach)
        {
            Errors.Add(message);
            return Task.CompletedTask;
        }
        public Task ShowErrorIfAny(IResponseObject response, Character character = Character.Coach)
        {
            // A null response or one with an OK status records nothing; any other status adds its
            // ErrorMessage.
            if (response != null && response.Status != ResponseStatus.OK)
                Errors.Add(response.ErrorMessage);
            return Task.CompletedTask;
        }
        public void ShowOkMessage(string message, Character character = Character.Coach) { }
        public void ShowOkMessage(string title, string message, Character character = Character.Coach) { }
        public void ShowOkMessage(string title, string message, string buttonText, Action buttonAction, Character character = Character.Coach) { }
        public Task ShowOkMessageAsync(string title, string message, Character character = Character.Coach) => Task.CompletedTask;
        public Task ShowOkMessageAsync(string title, string message, string buttonText, Character character = Character.Coach) => Task.CompletedTask;
        /// <summary>
        /// Every popup reports that it was closed.
        /// </summary>
        public Task<PopupResult> ShowPopupAsync<T>(T popupViewModel) where T : BasePopupViewModel => Task.FromResult(PopupResult.Closed);
        public object GetTutorialPopup() => null;
        public void ShowToast(string message) { }
    }

    /// <summary>
    /// Runs main-thread and delayed work at once on the calling thread and ignores the delay, so
    /// scheduled callbacks complete inside the call that scheduled them.
    /// </summary>
    class TestDevice : IDeviceService
    {
        public string AppVersion => "1.0.0";
        public long BuildNumber => 1;
        public bool IsPad => false;
        public EdgeInsets SafeAreaInsets { get; set; }
        public bool NetworkActivityIndicatorVisibility { set { } }
        public void InvokeOnMainThread(Action action) => action();
        public void SetIconBadgeNumber(int number) { }
        public string GetLocale() => "en";
        public void PerformAfterDelay(Action action, long delay) => action();
    }

    /// <summary>
    /// Drops every notification call.
    /// </summary>
    class TestNotifications : INotificationManager
    {
        public void SendNotification(NotificationData notification, DateTime? notifyTime = null) { }
        public void CancelNotification(params string[] ids) { }
        public void SubscribeToChannel(string userId) { }
    }
}
