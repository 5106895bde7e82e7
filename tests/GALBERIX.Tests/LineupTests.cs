using System;
using System.Linq;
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
            var app = fixture.StartWithClub(club);
            AppFixture.Run(app, "tap btnClose", "tap menuButton", "tap Formation");
            AppFixture.Shows(app, "#LineupItemLineupStatus TextView \"LineupStatus_NoLineup\"");
            return app;
        }

        [Fact]
        public void TheComingMatchesShowTheirLineupWarning()
        {
            using var app = OpenLineups(_app, "Lineup Lions");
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

        [Fact]
        public void APlayerDroppedOnAnOccupiedPlaceSwapsWithThePlayerThere()
        {
            using var app = OpenLineups(_app, "Swap Sparrows");
            app.Do("tap LineupItemContentLayout");
            AppFixture.Shows(app, "#LineupFormationTotalStrength");
            var vm = ComponentFactory.Resolve<LineupFormationViewModel>();
            var (field, bench) = app.OnUi(() => (vm.FormationPlayers.First(x => x.Key.PositionId == MatchPositions.Attack), vm.FormationPlayers.First(x => x.Key.PositionId == MatchPositions.Bench)));
            decimal before = vm.TotalStrength;
            app.OnUi(() =>
            {
                // The finger comes down on the screen (the view keeps where), then the row's player is picked up.
                Find<GALBERIX.Droid.LineupFormationView>(app.Activity.Window.DecorView).DispatchTouchEvent(Android.Views.MotionEvent.Obtain(0, 0, Android.Views.MotionEventActions.Down, 100, 400));
                vm.SelectPlayerCommand.Execute(bench.Value);
                vm.PlaceToLineupCommand.Execute(field.Key);
            });
            Assert.Same(bench.Value, vm.FormationPlayers[field.Key]);
            Assert.Same(field.Value, vm.FormationPlayers[bench.Key]);
            Assert.Null(vm.SelectedPlayer);
            Assert.NotEqual(before, vm.TotalStrength);
            AppFixture.Shows(app, "#textView TextView \"" + bench.Value.Name.Split(' ')[1] + "\"");
        }

        /// <summary>The app shows the server's refusal; the user closes it.</summary>
        static void Refused(Android.Host.TextHost app, Func<System.Threading.Tasks.Task<ResponseObject>> call, string message)
        {
            var answer = app.OnUi(call);
            AppFixture.Shows(app, message);
            app.Do("tap infoDone");
            Assert.NotEqual(ResponseStatus.OK, answer.Result.Status);
        }

        static T Find<T>(Android.Views.View view) where T : Android.Views.View
        {
            if (view is T found)
                return found;
            if (view is Android.Views.ViewGroup group)
                for (int i = 0; i < group.ChildCount; i++)
                    if (Find<T>(group.GetChildAt(i)) is T child)
                        return child;
            return null;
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
            var benchId = f.Positions.First(x => system.Fields.First(y => y.Id == x.Key).PositionId == MatchPositions.Bench).Value;

            var offField = new MatchFormationData { SystemId = f.SystemId, TacticId = f.TacticId, Positions = f.Positions, CaptainId = benchId };
            Refused(app, () => service.SaveLineup(offField, match.Id, false, false), "Captain and set-piece takers must be on the field.");

            var twice = f.Positions.ToDictionary(x => x.Key, x => x.Value);
            twice[twice.Keys.First()] = twice.Values.Last();
            var doubled = new MatchFormationData { SystemId = f.SystemId, TacticId = f.TacticId, Positions = twice };
            Refused(app, () => service.SaveLineup(doubled, match.Id, false, false), "A player is placed twice.");

            Assert.Equal(LineupStatus.NoLineup, app.OnUi(() => service.GetLineups()).Result.Lineups[0].LineupStatus);
            Assert.Equal(ResponseStatus.OK, app.OnUi(() => service.SaveLineup(f, match.Id, false, false)).Result.Status);
            Assert.Equal(LineupStatus.OK, app.OnUi(() => service.GetLineups()).Result.Lineups.First(x => x.Id == match.Id).LineupStatus);
        }
    }
}
