using System;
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
        WebApplication _server;
        readonly string _data = System.IO.Directory.CreateTempSubdirectory("galberix-app").FullName;

        public async Task InitializeAsync()
        {
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            int port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            _server = await GameServerHost.StartAsync(port);
            Environment.SetEnvironmentVariable(URLHelper.BackendUrlSetting, $"http://127.0.0.1:{port}/");
            Environment.SetEnvironmentVariable("XAMARIN_ESSENTIALS_DATA_DIR", _data);
        }

        /// <summary>
        /// The server stays up until the process ends: the apps started on it keep background work (timers,
        /// hubs, reloads) that would otherwise retry against a closed port for the rest of the run.
        /// </summary>
        public Task DisposeAsync() => Task.CompletedTask;

        /// <summary>The backend stand-in's state, for a balance a test sets.</summary>
        public World World => (World)_server.Services.GetService(typeof(World));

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
                // A new start has no session: the server says so, and the stored credentials log in again.
                AppFixture.Shows(app, "Your session has ended; you are logged in again.");
                while (app.Screen().Contains("#infoDone"))
                    app.Do("tap infoDone");
                AppFixture.Shows(app, "#clubNameLabel TextView \"Anna Athletic\"");
            }

            using (var app = _app.Start())
            {
                AppFixture.Run(app, "type LoginPanelUsernameField coach_anna", "type LoginPanelPasswordField wrong-one", "tap LoginButton");
                AppFixture.Shows(app, "#infoText TextView \"Wrong login or password.\"");
                Assert.DoesNotContain("#clubNameLabel", app.Screen());
                AppFixture.Run(app, "tap infoDone", "type LoginPanelPasswordField secret12", "tap LoginButton");
                AppFixture.Shows(app, "#clubNameLabel TextView \"Anna Athletic\"");
            }
        }
    }
}
