using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GALBERIX.Core.Learn;
using GALBERIX.Core.Text;
using Newtonsoft.Json;

namespace GALBERIX.Core.Games
{
    /// <summary>Typing Race - the client, in C#, as the browser runs it.</summary>
    public static class Race
    {
        private sealed class TrackFile
        {
            [JsonProperty("tracks")] public List<Track> Tracks;
        }

        private static List<Track> _tracks;
        public const int LongTrackFirst = 101;
        public const int GoodRaces = 3;
        public const int RaceCars = 4;
        public const double RunOutShare = 0.14;
        public const double RunOutMs = 650d;

        public static List<Track> Tracks
        {
            get
            {
                if (_tracks != null) return _tracks;
                using var s = typeof(Race).Assembly.GetManifestResourceStream("GT.Core.Games.race-tracks.json");
                using var r = new System.IO.StreamReader(s);
                return _tracks = JsonConvert.DeserializeObject<TrackFile>(r.ReadToEnd()).Tracks;
            }
        }

        /// <summary>The racers' rule - hindi for a hindi practice, else english.</summary>
        public static string RaceMode(string language) => language == "hindi" ? "hindi" : "english";

        /// <summary>The language's race tracks, from No.101 up.</summary>
        public static List<Track> TracksFor(string language)
        {
            var prefix = language == "hindi" ? "hi-" : "en-";
            return Tracks.Where(t => t.Id.StartsWith(prefix) && int.TryParse(t.Id.Substring(3), out var n) && n >= LongTrackFirst).ToList();
        }

        /// <summary>A race's drills without its "keys" items.</summary>
        public static List<TrackItem> ExamItems(Track track) =>
            track.Items.Where(it => it.C != "keys").ToList();

        public static Track TrackById(string id) => Tracks.FirstOrDefault(t => t.Id == id);

        private delegate string Gen(Func<int, int, int> n);
        private static readonly Gen[] Plain = { n => $"{n(10, 99)}", n => $"{n(100, 999)}", n => $"{n(1950, 2030)}" };
        private static readonly Gen[] Marks = { n => $"{n(1, 9)},{n(100, 999)}", n => $"{n(1, 99)}.{n(1, 9)}", n => $"{n(10, 99)}-{n(10, 99)}" };
        private static readonly Gen[] Signs = { n => $"({n(1, 99)})", n => $"{n(5, 95)}%", n => $"{n(1, 12)}:{n(0, 5)}{n(0, 9)}", n => $"{n(1, 9)}/{n(2, 9)}" };
        private static readonly Gen[] Dates = { n => $"{n(1, 28)}-{n(1, 12)}-{n(1990, 2026)}", n => $"{n(1, 12)}.{n(0, 5)}{n(0, 9)}" };

        private static readonly Dictionary<string, Gen[][]> LevelGens = new Dictionary<string, Gen[][]>
        {
            ["en"] = new[] { Plain, Plain.Concat(Marks).ToArray(), Marks.Concat(Signs).ToArray() },
            ["hi"] = new[] { Plain, Plain.Concat(Marks).ToArray(), Marks.Concat(Dates).ToArray() },
        };

        public static readonly Dictionary<string, DrillLevel[]> DrillLevels = new Dictionary<string, DrillLevel[]>
        {
            ["en"] = new[]
            {
                new DrillLevel { En = "Numbers", Hi = "अंक", Sample = "48 2016" },
                new DrillLevel { En = "Numbers with , . -", Hi = "अंक और , . -", Sample = "4,217 6.5" },
                new DrillLevel { En = "Brackets, % : /", Hi = "कोष्ठक, % : /", Sample = "(49) 9:44" },
                new DrillLevel { En = "All symbols", Hi = "सभी चिह्न", Sample = "#19 $615 @89" },
            },
            ["hi"] = new[]
            {
                new DrillLevel { En = "Numbers", Hi = "अंक", Sample = "48 2016" },
                new DrillLevel { En = "Numbers with , . -", Hi = "अंक और , . -", Sample = "4,217 6.5" },
                new DrillLevel { En = "Dates and times", Hi = "तारीख और समय", Sample = "28-5-2017 6.03" },
                new DrillLevel { En = "Everything", Hi = "सब कुछ", Sample = "1,975 11-07-2004" },
            },
        };

        public static int LevelNow(LevelState s) => Math.Min(s.Level, s.Pick ?? s.Level);
        public static int TopLevel(string language) => LevelsFor(language).Length;
        public static DrillLevel[] LevelsFor(string language) => DrillLevels[language == "hindi" ? "hi" : "en"];

        /// <summary>This player's level: clamped into the course, with everything
        /// defaulted so a free bonus play with no stored level gets level one.</summary>
        public static LevelState ReadLevel(LevelState s, string language) =>
            new LevelState { Level = Math.Max(1, Math.Min(TopLevel(language), s?.Level ?? 1)), Good = s?.Good ?? 0, Pick = s?.Pick };

        /// <summary>Whether a finished race puts the player up a level, and on what
        /// record. A bonus play writes nothing.</summary>
        public static (LevelState state, bool levelled) AfterRace(LevelState s, int played, bool good, int top)
        {
            if (!good || played != s.Level || s.Level >= top) return (s, false);
            return s.Good + 1 >= GoodRaces
                ? (new LevelState { Level = s.Level + 1, Good = 0 }, true)
                : (new LevelState { Level = s.Level, Good = s.Good + 1, Pick = s.Pick }, false);
        }

        /// <summary>The tricky drills: the same words with the symbols switched.
        /// The level sets the ground; the draw works it in for variety.</summary>
        public static Track TrackAtLevel(Track track, int level)
        {
            var mode = track.Id.StartsWith("hi-") ? "hi" : "en";
            var top = DrillLevels[mode].Length;
            if (level >= top) return track;
            if (level <= 0) return new Track { Id = track.Id, Items = ExamItems(track) };
            var gens = LevelGens[mode][level - 1];
            uint seed = 7; foreach (var ch in Js.CodePoints(string.Format("{0}:{1}", track.Id, level))) seed = (seed * 31 + ch[0]) & 0xffffffff;
            var rnd = Seeded(seed);
            int N(int a, int b) => a + (int)Math.Floor(rnd() * (b - a + 1));
            var k = (int)Math.Floor(rnd() * gens.Length);
            return new Track
            {
                Id = track.Id,
                Items = track.Items.Select(it => it.C != "keys" ? it : new TrackItem
                {
                    L = gens[k++ % gens.Length](N),
                    H = it.H,
                    C = it.C,
                }).ToList(),
            };
        }

        /// <summary>A good race - at least 90% and 35 of 50 clean first presses.</summary>
        public static bool GoodRace(double accuracy, int drills, int drillSlips) => accuracy >= 90 && drills > 0 && (double)(drills - drillSlips) / drills >= 0.7;

        /// <summary>Pick a track, least-recent first, and put it at the front of
        /// recents (normalized to ten).</summary>
        public static Track PickTrack(string language, List<string> recent, Func<double> rnd)
        {
            var all = TracksFor(language);
            var fresh = all.Where(t => !recent.Contains(t.Id)).ToList();
            var pool = fresh.Count > 0 ? fresh : all;
            var track = pool[(int)Math.Floor(rnd() * pool.Count)];
            recent.Insert(0, track.Id);
            if (recent.Count > 10) recent.RemoveRange(10, recent.Count - 10);
            return track;
        }

        /// <summary>Each drill's span as Row[] - the vocabulary's keystroke rules.
        /// Novel spans fail closed on purpose; a race needs known keys.</summary>
        public static List<Row> RaceRows(Track track, string keyboard)
        {
            var rows = new List<Row>();
            for (var i = 0; i < track.Items.Count; i++)
            {
                var it = track.Items[i];
                var row = Vocab.Row(new VocabItem { Id = $"{track.Id}:{i}", C = it.C, L = it.L, H = it.H }, keyboard);
                if (row == null) return null;
                rows.Add(row);
            }
            // The last row loses its final unit.
            var last = rows[rows.Count - 1];
            last.Units = last.Units.Take(last.Units.Count - 1).ToList();
            return rows;
        }

        /// <summary>Words across the race, as the browser counts them.</summary>
        public static int WordCount(List<Row> rows) => rows.Sum(r => r.Units.Count(u => u.Text == " ")) + 1;

        /// <summary>The share of a trace done at time t, interpolated within the
        /// step in flight.</summary>
        public static double TraceProgress(IList<double> trace, double t)
        {
            int k = trace.Count;
            if (k == 0) return 0;
            if (t >= trace[k - 1]) return 1;
            int j = 0; while (j < k && trace[j] <= t) { j++; }
            double before = j == 0 ? 0 : trace[j - 1];
            double within = (t - before) / Math.Max(1, trace[j] - before);
            return (j + Math.Max(0, Math.Min(1, within))) / k;
        }

        /// <summary>A linear congruential generator, as the browser seeds every
        /// racer and bot.</summary>
        public static Func<double> Seeded(uint seed)
        {
            uint s = seed == 0 ? 1u : seed;
            return () => { s = unchecked(s * 1664525u + 1013904223u); return s / 4294967296.0; };
        }

        /// <summary>Trace[i] is the ms at which the (i+1)th word lands. Thinking
        /// is 300ms plus 0 to 500 up front, then each key costs 12000/wpm ms with
        /// a per-word jitter of 0.82..1.18.</summary>
        public static List<double> BotTrace(List<Row> rows, double wpm, int seed)
        {
            var rnd = Seeded((uint)seed);
            var msPerKey = 12000 / wpm;
            var output = new List<double>(); var t = 300 + rnd() * 500;
            int keys = 0;
            void Flush() { t += keys * msPerKey * (0.82 + rnd() * 0.36); output.Add(Js.Round(t)); keys = 0; }
            foreach (var row in rows) foreach (var unit in row.Units) { keys += unit.Keys.Count; if (unit.Text == " ") Flush(); }
            Flush();
            return output;
        }

        private static double SeededOnce(double n) => ((Math.Sin(n * 12.9898) * 43758.5453) % 1 + 1) % 1;

        /// <summary>Bot speeds spread 0.8x to 1.12x of `near` (25 when the track
        /// is unknown), clamped to 12..90.</summary>
        public static List<Racer> MakeBots(List<Row> rows, int count, double? near, int seed)
        {
            var anchor = Math.Max(12, Math.Min(90, near is double n && n != 0 && !double.IsNaN(n) ? n : 25));
            var speeds = new[] { anchor * 1.12, anchor * 0.95, anchor * 0.8 };
            return Enumerable.Range(0, Math.Max(0, count)).Select(i =>
            {
                var wpm = Js.Round(speeds[i % 3]);
                return new Racer
                {
                    Id = $"bot-{i}",
                    Kind = "bot",
                    Name = PaceNames[(seed + i) % PaceNames.Length],
                    Accuracy = Js.Round((92 + SeededOnce(seed + i) * 7.5) * 10.0) / 10.0,
                    Skin = BotSkins[i % 3],
                    Wpm = wpm,
                    Trace = BotTrace(rows, wpm, seed + i * 7919),
                };
            }).ToList();
        }

        /// <summary>A full four-car grid: `cars` first, the bots fill up the rest.</summary>
        public static List<Racer> FullGrid(List<Racer> cars, List<Row> rows, double? near, int seed) => cars.Concat(MakeBots(rows, RaceCars - cars.Count, near, seed)).ToList();

        /// <summary>The finish order by finishing time - you at youMs, live players
        /// at when they finished, bots at their last trace point; whoever has not
        /// finished comes last.</summary>
        public static List<Standing> Standings(IList<Racer> racers, double youMs) =>
            racers.Select(r =>
            {
                double ms;
                if (r.Kind == "you") ms = youMs;
                else if (r.Kind == "live")
                {
                    var done = r.DoneMs;
                    ms = done == null || done == 0 ? double.PositiveInfinity : (double)done;
                }
                else ms = r.Trace != null && r.Trace.Count > 0 ? r.Trace[r.Trace.Count - 1] : double.PositiveInfinity;
                return new Standing { Racer = r, Ms = ms };
            })
            .OrderBy(r => r.Ms).ToList()
            .Select((r, i) => { r.Place = i + 1; return r; }).ToList();

        /// <summary>What a car put on after it finished: nothing at first,
        /// approaching RunOutShare as time goes on.</summary>
        public static double RunOut(double since) => since <= 0 ? 0 : RunOutShare * (1 - Math.Exp(-since / RunOutMs));

        /// <summary>Where a car was at local time ms - you are yours, a live player
        /// carries what they said plus a run-out since they stopped, a bot is read
        /// off its snapshots, plus a run-out since the last one landed.</summary>
        public static double ProgressOf(Racer r, double you, double ms)
        {
            if (r.Kind == "you") return you;
            if (r.Kind == "live") return Math.Min(1, r.Progress ?? 0) + (r.DoneMs is double d && d != 0 ? RunOut(ms - d) : 0);
            var trace = r.Trace ?? new List<double>();
            return TraceProgress(trace, ms) + (trace.Count > 0 ? RunOut(ms - trace[trace.Count - 1]) : 0);
        }

        /// <summary>The name on a car's board: first name, then the last's initial.</summary>
        public static string ShortName(string name)
        {
            var words = Js.SplitWords(Js.Trim(name ?? ""));
            if (words.Count == 0) return "";
            if (words.Count <= 1) return words[0];
            return words[0] + " " + Js.CodePoints(words[words.Count - 1])[0] + ".";
        }

        // Racer kinds - 'you' is you, 'live' is a player online right now,
        // 'bot' fills what they leave empty with these names and skins.
        public static readonly string[] PaceNames = { "Toofan", "Bijli", "Raftaar", "Rocket", "Turbo", "Cheetah", "Falcon", "Aandhi", "Comet", "Bullet" };
        private static readonly string[] BotSkins = { "blue", "green", "purple" };
    }
}
