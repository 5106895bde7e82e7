/*
 * Checks the Typing Race game against its bundled track data. A track is picked per language while
 * avoiding recent ones, can be changed by level, and is laid out as rows of typeable units for a
 * keyboard. Bots paced around a chosen speed fill the grid, standings and progress are worked out
 * at a given time in milliseconds, and results move a per-language level up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALBERIX.Core.Games;
using Xunit;

namespace GALBERIX.Tests
{
    // Typing Race on the bundled race-tracks.json.
    public class RaceTests
    {
        [Fact]
        public void ARaceIsPickedAndLaidOutAsRows()
        {
            Assert.Equal(new[] { "en-101", "en-102" }, Race.TracksFor("english").Select(t => t.Id)); // en-001 is below No.101
            Assert.Equal(new[] { "hi-101", "hi-102" }, Race.TracksFor("hindi").Select(t => t.Id));
            var recent = new List<string> { "hi-101" };
            // With "hi-101" recent, "hi-102" is the only candidate left. The chosen id is moved to
            // the front of the same list that was passed in.
            var track = Race.PickTrack("hindi", recent, () => 0);
            Assert.Equal("hi-102", track.Id);
            Assert.Equal(new[] { "hi-102", "hi-101" }, recent);
            foreach (var kb in new[] { "mangal-inscript", "krutidev", "mangal-remington" })
            {
                var rows = Race.RaceRows(track, kb);
                Assert.Equal(4, rows.Count);
                Assert.Equal(("hi-102:0", "tatsam", "fire"), (rows[0].Id, rows[0].Tag, rows[0].Hint));
                Assert.Equal(" ", rows[0].Units.Last().Text);
                // Row three's text joins two halves with " - ". The second half must end without
                // the trailing space that other rows end with.
                Assert.Equal("भाग जाना", string.Concat(rows[3].Units.Select(u => u.Text)).Split(" - ")[1]); // no trailing space
            }
        }

        [Fact]
        public void PickTrackReusesTracksWhenAllAreRecentAndKeepsTen()
        {
            var recent = Enumerable.Range(0, 10).Select(i => "x" + i).Concat(new[] { "en-101", "en-102" }).ToList();
            // Both English tracks are recent, so one is reused anyway. The list of 12 is cut back
            // to 10, with the pick at the front.
            Assert.Equal("en-102", Race.PickTrack("english", recent, () => 0.99).Id);
            Assert.Equal(10, recent.Count);
            Assert.Equal("en-102", recent[0]);
        }

        [Fact]
        public void AnUntypeableDrillFailsTheRace()
        {
            var t = new Track { Id = "hi-900", Items = new List<TrackItem> { new TrackItem { L = "जल", C = "paryay" }, new TrackItem { L = "वाङ्मय", C = "paryay" } } };
            Assert.NotNull(Race.RaceRows(t, "mangal-inscript"));
            // A word that the Kruti Dev layout cannot produce makes the whole race null for that
            // keyboard, while Mangal Inscript can still type it.
            Assert.Null(Race.RaceRows(t, "krutidev"));
        }

        [Fact]
        public void LevelsSwapTheNumberDrills()
        {
            var en = Race.TrackById("en-101");
            // Level 4 returns the very same track object. Level 0 removes the "keys" drill, and
            // lower levels swap in digit drills while the other items stay the same.
            Assert.Same(en, Race.TrackAtLevel(en, 4));
            Assert.DoesNotContain(Race.TrackAtLevel(en, 0).Items, it => it.C == "keys");
            var one = Race.TrackAtLevel(en, 1);
            // Two calls at the same level give the same items, so the swapped drill is not random
            // from call to call.
            Assert.Equal(one.Items.Select(i => i.L), Race.TrackAtLevel(en, 1).Items.Select(i => i.L));
            Assert.Matches("^[0-9]{2,4}$", one.Items.Single(i => i.C == "keys").L);
            Assert.Equal(en.Items.Where(i => i.C != "keys").Select(i => i.L), one.Items.Where(i => i.C != "keys").Select(i => i.L));
            Assert.Matches("^[0-9,.-]+$", Race.TrackAtLevel(Race.TrackById("hi-101"), 3).Items.Single(i => i.C == "keys").L);
        }

        [Fact]
        public void BotsSpreadAroundTheNearSpeed()
        {
            var rows = Race.RaceRows(Race.TrackById("en-101"), "qwerty");
            var bots = Race.MakeBots(rows, 3, 40, 0);
            // Around 40 wpm the three bots run at 45, 38 and 32. Each trace has one time per word,
            // and accuracy stays between 92 and 99.5.
            Assert.Equal(new double?[] { 45, 38, 32 }, bots.Select(b => b.Wpm));
            Assert.Equal(new[] { "Toofan", "Bijli", "Raftaar" }, bots.Select(b => b.Name));
            Assert.Equal(new[] { "blue", "green", "purple" }, bots.Select(b => b.Skin));
            Assert.All(bots, b => Assert.Equal(Race.WordCount(rows), b.Trace.Count));
            Assert.All(bots, b => Assert.InRange(b.Accuracy.Value, 92, 99.5));
            // With no near speed the bots run at 28, 24 and 20. With 5 wpm they do not drop below
            // 10.
            Assert.Equal(new double?[] { 28, 24, 20 }, Race.MakeBots(rows, 3, null, 0).Select(b => b.Wpm));
            Assert.Equal(new double?[] { 13, 11, 10 }, Race.MakeBots(rows, 3, 5, 0).Select(b => b.Wpm));
            // Two racers passed in get two bots added.
            Assert.Equal(2, Race.FullGrid(new List<Racer> { new Racer(), new Racer() }, rows, 40, 1).Count(r => r.Kind == "bot"));
        }

        [Fact]
        public void StandingsAndProgress()
        {
            var you = new Racer { Id = "me", Kind = "you" };
            var live = new Racer { Id = "l1", Kind = "live", DoneMs = 25000, Progress = 1 };
            var away = new Racer { Id = "l2", Kind = "live", Progress = 0.5 };
            var bot = new Racer { Id = "b", Kind = "bot", Trace = new List<double> { 1000, 2000 } };
            var st = Race.Standings(new[] { you, live, away, bot }, 30000);
            // At 30000 ms the bot, which has finished by its last trace time of 2000, places ahead
            // of the live racer that finished at 25000.
            Assert.Equal(new[] { "b", "l1", "me", "l2" }, st.Select(s => s.Racer.Id));
            Assert.Equal(new[] { 1, 2, 3, 4 }, st.Select(s => s.Place));
            Assert.Equal(0.3, Race.ProgressOf(you, 0.3, 5000));
            Assert.Equal(0.5, Race.ProgressOf(away, 0, 5000));
            // 650 ms after finishing, progress reads just past 1: 1 + 0.14 × (1 − e^−1) ≈ 1.0885.
            Assert.Equal(1 + 0.14 * (1 - Math.Exp(-1)), Race.ProgressOf(live, 0, 25650), 9);
            // Trace times 1000 and 2000 mark the ends of two words. At 1500 the bot is halfway
            // through word two (0.5 + 0.25); at 500 it is halfway through word one.
            Assert.Equal(0.75, Race.ProgressOf(bot, 0, 1500));
            Assert.Equal(0.25, Race.ProgressOf(bot, 0, 500), 9);
        }

        [Fact]
        public void ThreeGoodRacesAtYourLevelMoveYouUp()
        {
            var s = new LevelState { Level = 1, Good = 1 };
            // A good race at the player's own level moves Good from 1 to 2, and the next one
            // reaches three and moves up, resetting Good to 0.
            var (next, up) = Race.AfterRace(s, 1, true, 4);
            Assert.Equal((1, 2, false), (next.Level, next.Good, up));
            (next, up) = Race.AfterRace(next, 1, true, 4);
            Assert.Equal((2, 0, true), (next.Level, next.Good, up));
            Assert.Same(s, Race.AfterRace(s, 1, false, 4).state);
            Assert.Same(s, Race.AfterRace(s, 2, true, 4).state);     // a bonus play at another level
            var top = new LevelState { Level = 4, Good = 2 };
            // At the top level (4 of 4) nothing changes, and the same object comes back.
            Assert.Same(top, Race.AfterRace(top, 4, true, 4).state);
            Assert.Equal(1, Race.ReadLevel(null, "english").Level);
            // A missing state starts at level 1, and a stored level above 4 is cut to 4.
            Assert.Equal(4, Race.ReadLevel(new LevelState { Level = 9 }, "hindi").Level);
            // Passing needs the first value to be at least 90 and the second to be above 0; 15
            // passes as the third value but 16 does not.
            Assert.True(Race.GoodRace(90, 50, 15));
            Assert.False(Race.GoodRace(90, 50, 16));
            Assert.False(Race.GoodRace(89.9, 50, 0));
            Assert.False(Race.GoodRace(100, 0, 0));
        }
    }
}
