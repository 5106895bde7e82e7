using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Android.App;
using Android.Host;
using GALBERIX.Core;
using GALBERIX.Droid;
using GALBERIX.GameServer;
using Microsoft.AspNetCore.Builder;
using Xamarin.Essentials;
using Xunit;

namespace GALBERIX.Tests
{
    /// <summary>The tests that set the process's backend address and container run one at a time.</summary>
    [CollectionDefinition("Backend", DisableParallelization = true)]
    public class BackendCollection
    {
    }

    /// <summary>The game backend stand-in on a free port, and the app pointed at it.</summary>
    public sealed class AppFixture : IAsyncLifetime
    {
        public WebApplication Server { get; private set; }
        readonly string _data = System.IO.Directory.CreateTempSubdirectory("galberix-app").FullName;

        public async Task InitializeAsync()
        {
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            int port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            Server = await GameServerHost.StartAsync(port);
            Environment.SetEnvironmentVariable(URLHelper.BackendUrlSetting, $"http://127.0.0.1:{port}/");
            Environment.SetEnvironmentVariable("XAMARIN_ESSENTIALS_DATA_DIR", _data);
        }

        /// <summary>
        /// The server stays up until the process ends: the apps started on it keep background work (timers,
        /// hubs, reloads) that would otherwise retry against a closed port for the rest of the run.
        /// </summary>
        public Task DisposeAsync() => Task.CompletedTask;

        /// <summary>The backend stand-in's state, to check what stuck or to set a balance.</summary>
        public World World => (World)Server.Services.GetService(typeof(World));

        /// <summary>Starts the app as a user does; fresh: with nothing stored from an earlier run.</summary>
        public TextHost Start(bool fresh = true)
        {
            if (fresh)
            {
                Preferences.Clear();
                SecureStorage.RemoveAll();
            }
            AppHost.Reset();
            return new TextHost(typeof(MainActivity));
        }

        /// <summary>Starts the app fresh and registers a new club through quick start; the app is on its Club screen.</summary>
        public TextHost StartWithClub(string club)
        {
            var app = Start();
            Run(app, "tap QuickStartButton", "type quickStartTeamName " + club, "tap quickStartCountryLogo", "tap Germany", "tap startButton");
            Shows(app, "#clubNameLabel TextView \"" + club + "\"");
            return app;
        }

        /// <summary>A new club past the tour, on the screen of that menu item; commands settle sooner (timers tick every second).</summary>
        public TextHost StartOn(string club, string menu)
        {
            var app = StartWithClub(club);
            // Each start shows the tour to a new club.
            CloseDonePopups(app);
            app.Longest = TimeSpan.FromSeconds(6);
            Run(app, "tap menuButton", "tap " + menu);
            Shows(app, "#titleLabel TextView \"" + menu + "\"");
            return app;
        }

        /// <summary>Taps ButtonDone while a popup shows it: the tour's steps, or a reward whose button takes a tap a moment after its text shows.</summary>
        public static void CloseDonePopups(TextHost app)
        {
            for (int i = 0; i < 20 && app.Screen().Contains("#ButtonDone GTButton"); i++)
                app.Do("tap ButtonDone");
        }

        /// <summary>Runs the commands one by one; the screen after the last.</summary>
        public static string Run(TextHost app, params string[] commands)
        {
            string screen = null;
            foreach (var command in commands)
                screen = app.Do(command);
            return screen;
        }

        public static void Shows(TextHost app, string text)
        {
            Assert.True(app.WaitFor(text), "not on the screen: " + text + "\n" + app.Screen());
        }

        /// <summary>Runs the command and waits for the text.</summary>
        public static void Sees(TextHost app, string command, string text)
        {
            app.Do(command);
            Shows(app, text);
        }

        /// <summary>The number a label of the resource bar shows (e.g. moneyLabel, starsLabel).</summary>
        public static int Count(TextHost app, string label) =>
            int.Parse(System.Text.RegularExpressions.Regex.Match(app.Screen(), "#" + label + " TextView \"([0-9,]+)\"").Groups[1].Value.Replace(",", ""));
    }

    [Collection("Backend")]
    public class StartTests : IClassFixture<AppFixture>
    {
        readonly AppFixture _app;

        public StartTests(AppFixture app) => _app = app;

        [Fact]
        public void QuickStartRegistersAGuestAndOpensTheClub()
        {
            using var app = _app.StartWithClub("Harbour Rovers");
            AppFixture.Shows(app, "#moneyLabel TextView \"250,000\"");
        }

        [Fact]
        public void ANewPlayerLogsInWithItsPasswordAndStaysLoggedIn()
        {
            using (var app = _app.Start())
            {
                AppFixture.Run(app, "tap NewPlayerButton", "type registerNewPlayerNicknameEditText coach_anna", "type registerNewPlayerEmailEditText anna@example.org",
                    "type registerNewPlayerPasswordEditText secret12", "type registerNewPlayerRePasswordEditText secret12", "tap registerButton",
                    "type quickStartTeamName Anna Athletic", "tap quickStartCountryLogo", "tap Spain", "tap startButton");
                AppFixture.Shows(app, "\"Anna Athletic\"");
            }
            using (var app = _app.Start(fresh: false))
            {
                // A new start logs in with the stored credentials before it opens the club: no "session ended" popup.
                AppFixture.Shows(app, "#clubNameLabel TextView \"Anna Athletic\"");
                AppFixture.Shows(app, "#moneyLabel TextView \"250,000\"");
                Assert.Contains("#medipacksLabel TextView \"5\"", app.Screen());
                Assert.DoesNotContain("#infoDone", app.Screen());
            }

            using (var app = _app.Start())
            {
                AppFixture.Run(app, "type LoginPanelUsernameField coach_anna", "type LoginPanelPasswordField wrong-one", "tap LoginButton");
                AppFixture.Shows(app, "#infoText TextView \"Wrong login or password.\"");
                Assert.DoesNotContain("#clubNameLabel", app.Screen());
                AppFixture.Run(app, "tap infoDone", "type LoginPanelPasswordField secret12", "tap LoginButton");
                AppFixture.Shows(app, "#clubNameLabel TextView \"Anna Athletic\"");
            }

            // The password was changed on another device: the stored login is refused once, and Login opens.
            _app.World.Teams.First(t => t.Name == "Anna Athletic").Password = "changed1";
            using (var app = _app.Start(fresh: false))
            {
                AppFixture.Shows(app, "#infoText TextView \"Wrong login or password.\"");
                AppFixture.Run(app, "tap infoDone");
                AppFixture.Shows(app, "#LoginButton Button");
                Assert.DoesNotContain("#clubNameLabel", app.Screen());
                Assert.DoesNotContain("#infoText", app.Screen());
            }
        }
    }
}
