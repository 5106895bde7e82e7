/*
 * Drives the running app through the Lineup and Formation screens with tap, type, drag and back
 * commands, and reads its text screen dump, where each view is a line "#id Type ..." indented
 * under its parent. Each test opens lineups for its own new club through OpenLineups, so tests
 * sharing the fixture don't see each other's saves. Place and Line pick parts out of a dump so two
 * dumps can be compared. The last test calls ILineupService on the UI thread to check what the
 * server refuses and accepts.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using GALBERIX.Core;
using Xunit;

namespace GALBERIX.Tests
{
    /// <summary>The Lineup and Formation screens through the app, against the game backend stand-in.</summary>
    [Collection("Backend")]
    public class LineupTests : IClassFixture<AppFixture>
    {
        readonly AppFixture _app;

        public LineupTests(AppFixture app) => _app = app;

        static Android.Host.TextHost OpenLineups(AppFixture fixture, string club)
        {
            // The club is created first. The close tap dismisses the first dialog, and the final
            // check expects the Formation list to show a match without a lineup.
            var app = fixture.StartWithClub(club);
            AppFixture.Run(app, "tap btnClose", "tap menuButton", "tap Formation");
            AppFixture.Shows(app, "#LineupItemLineupStatus TextView \"LineupStatus_NoLineup\"");
            return app;
        }

        [Fact]
        public void TheComingMatchesShowTheirLineupWarning()
        {
            using var app = OpenLineups(_app, "Lineup Lions");
            // One status line appears per coming match, and a new club is expected to have five.
            Assert.Equal(5, app.Screen().Split('\n').Count(x => x.Contains("#LineupItemLineupStatus")));
            app.Do("tap LineupItemWarningView");
            AppFixture.Shows(app, "NoLineupMessage");
        }

        [Fact]
        public void AFormationWithAnotherSystemIsSavedAndItsMatchIsOk()
        {
            using var app = OpenLineups(_app, "Formation Falcons");
            AppFixture.Run(app, "tap LineupItemContentLayout", "tap 4-4-2", "tap 3-5-2");
            AppFixture.Shows(app, "#button_titleLabel TextView \"3-5-2\"");
            string saved = AppFixture.Run(app, "tap contextMenuButton", "tap Save");
            Assert.Contains("toast: LineupSaved", saved);
            app.Do("back");
            AppFixture.Shows(app, "#LineupItemLineupStatus TextView \"LineupStatus_OK\"");
        }

        /// <summary>Opens the Options popup's captain list; the captain shown.</summary>
        static string OpenCaptainList(Android.Host.TextHost app)
        {
            string screen = AppFixture.Run(app, "tap contextMenuButton", "tap Options");
            AppFixture.Shows(app, "#lineupOptionsCaptainSpinner");
            screen = app.Screen();
            // The captain spinner's button is found by counting the combobox buttons drawn before
            // it. With two above it, the tap goes to combobox_button@3, since the index is
            // 1-based.
            string before = screen.Substring(0, screen.IndexOf("#lineupOptionsCaptainSpinner"));
            int index = Regex.Matches(before, "#combobox_button ").Count + 1;
            app.Do("tap combobox_button@" + index);
            // The captain is read from the first button title after the spinner, in the dump taken
            // before the tap.
            return Regex.Match(screen.Substring(before.Length), "#button_titleLabel TextView \"([^\"]*)\"").Groups[1].Value;
        }

        [Fact]
        public void TheOptionsSetACaptainAndTheTacticIsChosenBothAreSaved()
        {
            using var app = OpenLineups(_app, "Captain Cranes");
            AppFixture.Run(app, "tap LineupItemContentLayout", "tap Offensive", "tap Defensive");
            AppFixture.Shows(app, "#button_titleLabel TextView \"Defensive\"");
            string captain = OpenCaptainList(app);
            // The open list's cells after the spinner give the candidates. Any name other than the
            // current captain proves the change.
            var names = Regex.Matches(app.Screen().Substring(app.Screen().IndexOf("#lineupOptionsCaptainSpinner")), "TextCellView \"([^\"]+)\"").Select(m => m.Groups[1].Value).ToList();
            string chosen = names.First(x => x != captain);
            AppFixture.Run(app, "tap " + chosen, "tap lineupOptionsDone");
            Assert.Contains("toast: LineupSaved", AppFixture.Run(app, "tap contextMenuButton", "tap Save"));

            // Leaving and reopening the match reloads the lineup, so both checks read what was
            // saved.
            AppFixture.Run(app, "back", "tap LineupItemContentLayout");
            AppFixture.Shows(app, "#button_titleLabel TextView \"Defensive\"");
            Assert.Equal(chosen, OpenCaptainList(app));
        }

        [Fact]
        public void APlayerDroppedOnAnOccupiedPlaceSwapsWithThePlayerThere()
        {
            using var app = OpenLineups(_app, "Swap Sparrows");
            // While the tutorial runs, a player dropped on an occupied place goes back: it is skipped first.
            AppFixture.Run(app, "tap Yes", "tap LineupItemContentLayout");
            AppFixture.Shows(app, "#LineupFormationTotalStrength");
            string before = app.Screen();
            string bench = Place(before, 16), striker = Place(before, 11);
            // The striker's row in the table: the same head, flag and name.
            var shown = Regex.Match(striker, "<(.+)>\\|#country ImageView <(.+)>\\|#textView TextView \"(.+)\"");
            string row = Regex.Match(before, $"#head ImageView <{shown.Groups[1].Value}>\\s+#country ImageView <{shown.Groups[2].Value}>\\s+#player_name TextView \"([^\"]* {shown.Groups[3].Value})\"").Groups[1].Value;

            // Dropping the striker's row onto bench place 16 swaps the two: the striker now shows
            // at 16, the former bench player at 11, and the total strength changes.
            string after = app.Do($"drag {row} LineupFormationPosition_16");
            Assert.Equal(striker, Place(after, 16));
            Assert.Equal(bench, Place(after, 11));
            Assert.NotEqual(Line(before, "#LineupFormationTotalStrength"), Line(after, "#LineupFormationTotalStrength"));

            // A field player dropped on another field place: the two change places.
            string left = Place(after, 2), right = Place(after, 3);
            after = app.Do("drag LineupFormationPosition_2 LineupFormationPosition_3");
            Assert.Equal(right, Place(after, 2));
            Assert.Equal(left, Place(after, 3));
            Assert.DoesNotContain("#DraggableView", after);
        }

        /// <summary>What a place shows of its player: the lines under it but its strength (which depends on the place).</summary>
        static string Place(string screen, int place)
        {
            var lines = screen.Split('\n');
            // The place must be on screen, or FindIndex returns −1 and lines[-1] throws. Its
            // indentation marks where its children end: a node at depth 4 keeps the following
            // lines at depth 6 and stops at the first line at depth 4 or less.
            int at = Array.FindIndex(lines, x => x.Trim() == $"#LineupFormationPosition_{place} DropView");
            int depth = lines[at].Length - lines[at].TrimStart().Length;
            return string.Join("|", lines.Skip(at + 1).TakeWhile(x => x.Length - x.TrimStart().Length > depth)
                .Select(x => x.Trim()).Where(x => !x.StartsWith("#strengthView")));
        }

        /// <summary>
        /// First throws when no line starts with the prefix, which fails the test.
        /// </summary>
        static string Line(string screen, string start) => screen.Split('\n').First(x => x.Trim().StartsWith(start));

        /// <summary>The app shows the server's refusal; the user closes it.</summary>
        static void Refused(Android.Host.TextHost app, Func<System.Threading.Tasks.Task<ResponseObject>> call, string message)
        {
            // The call runs on the UI thread. Its Result is read only after the refusal message
            // has been shown and closed.
            var answer = app.OnUi(call);
            AppFixture.Shows(app, message);
            app.Do("tap infoDone");
            Assert.NotEqual(ResponseStatus.OK, answer.Result.Status);
        }

        [Fact]
        public void TheServerRefusesALineupWithAPlayerTwiceOrATakerOffTheField()
        {
            using var app = OpenLineups(_app, "Rule Ravens");
            var service = ComponentFactory.Resolve<ILineupService>();
            var lineups = app.OnUi(() => service.GetLineups()).Result;
            var match = lineups.Lineups[0];
            var lineup = app.OnUi(() => service.GetMatchLineup(match.Id, false)).Result;
            var f = lineup.FormationData;
            var system = lineup.Systems.First(x => x.Id == f.SystemId);
            // The bench player's id comes from the first position whose field in the lineup's
            // system is a bench position.
            var benchId = f.Positions.First(x => system.Fields.First(y => y.Id == x.Key).PositionId == MatchPositions.Bench).Value;

            // Same system, tactic and positions, but the captain is the bench player.
            var offField = new MatchFormationData { SystemId = f.SystemId, TacticId = f.TacticId, Positions = f.Positions, CaptainId = benchId };
            Refused(app, () => service.SaveLineup(offField, match.Id, false, false), "Captain and set-piece takers must be on the field.");

            // The positions are copied so f stays valid for the final save. The first place then
            // gets the last place's player, putting him in twice.
            var twice = f.Positions.ToDictionary(x => x.Key, x => x.Value);
            twice[twice.Keys.First()] = twice.Values.Last();
            var doubled = new MatchFormationData { SystemId = f.SystemId, TacticId = f.TacticId, Positions = twice };
            Refused(app, () => service.SaveLineup(doubled, match.Id, false, false), "A player is placed twice.");

            // Neither refused save was stored, so the first match still has no lineup. The
            // unchanged formation then saves and turns that match OK.
            Assert.Equal(LineupStatus.NoLineup, app.OnUi(() => service.GetLineups()).Result.Lineups[0].LineupStatus);
            Assert.Equal(ResponseStatus.OK, app.OnUi(() => service.SaveLineup(f, match.Id, false, false)).Result.Status);
            Assert.Equal(LineupStatus.OK, app.OnUi(() => service.GetLineups()).Result.Lineups.First(x => x.Id == match.Id).LineupStatus);
        }
    }
}
