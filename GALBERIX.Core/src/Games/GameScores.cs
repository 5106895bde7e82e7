/*
 * Holds the JSON shapes for game runs, personal bests, leaderboards, tracks, levels, ghosts and
 * cars, plus racer and standing types, and GameScores, which turns a finished game into a GameRun
 * and formats scores and modes. Bubbles and WordTris score in points, A to Z in seconds where
 * lower wins, and the rest in words per minute. MakeRun fills Score by that rule, and ShowScore
 * and Beats read it back with the same rule.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GALBERIX.Core.Learn;
using GALBERIX.Core.Text;
using Newtonsoft.Json;

namespace GALBERIX.Core.Games;

public class Best
{
    [JsonProperty("score")] public double Score;
    [JsonProperty("accuracy")] public double Accuracy;
    [JsonProperty("at")] public string At;
}

public class GameRun
{
    [JsonProperty("id")] public string Id;
    [JsonProperty("game")] public string Game;
    [JsonProperty("mode")] public string Mode;
    [JsonProperty("keyboard")] public string Keyboard;
    [JsonProperty("score")] public double Score;
    [JsonProperty("wpm")] public double Wpm;
    [JsonProperty("accuracy")] public double Accuracy;
    [JsonProperty("seconds")] public double Seconds;
    /// <summary>
    /// Words, Level and Track are left out of the JSON when null; MakeRun sets Words and Level to
    /// null when they are zero.
    /// </summary>
    [JsonProperty("words", NullValueHandling = NullValueHandling.Ignore)] public int? Words;
    [JsonProperty("level", NullValueHandling = NullValueHandling.Ignore)] public int? Level;
    [JsonProperty("track", NullValueHandling = NullValueHandling.Ignore)] public string Track;
    [JsonProperty("ranked")] public bool Ranked;
    [JsonProperty("at")] public string At;
}

public class GameBoardEntry
{
    [JsonProperty("rank")] public int Rank;
    [JsonProperty("name")] public string Name;
    [JsonProperty("user")] public string User;
    [JsonProperty("score")] public double Score;
    [JsonProperty("wpm")] public double Wpm;
    [JsonProperty("accuracy")] public double Accuracy;
    [JsonProperty("words")] public int? Words;
    [JsonProperty("level")] public int? Level;
    [JsonProperty("me")] public bool Me;
}

public class GameBoardMine
{
    [JsonProperty("rank")] public int Rank;
    [JsonProperty("of")] public int Of;
    [JsonProperty("score")] public double? Score;
    [JsonProperty("accuracy")] public double? Accuracy;
}

public class GameBoard
{
    [JsonProperty("people")] public int People;
    [JsonProperty("lowerWins")] public bool LowerWins;
    [JsonProperty("mine")] public GameBoardMine Mine;
    [JsonProperty("top")] public List<GameBoardEntry> Top = new();
}

public class TrackItem
{
    [JsonProperty("l")] public string L;
    [JsonProperty("h")] public string H;
    [JsonProperty("c")] public string C;
}

public class Track
{
    [JsonProperty("id")] public string Id;
    [JsonProperty("items")] public List<TrackItem> Items;
}

public class LevelState
{
    [JsonProperty("level")] public int Level;
    [JsonProperty("good")] public int Good;
    /// <summary>
    /// Left out of the JSON when null.
    /// </summary>
    [JsonProperty("pick", NullValueHandling = NullValueHandling.Ignore)] public int? Pick;
}

public class DrillLevel
{
    public string En, Hi, Sample;
}

// A racer on the road.
public class Racer
{
    public string Id;
    public string Kind;
    public double? Progress;
    public double? DoneMs;
    public string Name;
    public string Skin;
    public double? Wpm, Accuracy;
    public List<double> Trace;
    public string User, Keyboard;
    /// <summary>
    /// A shallow copy with only the skin changed; the Trace list is shared with the original.
    /// </summary>
    public Racer With(string skin) { var c = (Racer)MemberwiseClone(); c.Skin = skin; return c; }
}

// A rival's race, as it came off the board.
public class Ghost
{
    [JsonProperty("name")] public string Name;
    [JsonProperty("user")] public string User;
    [JsonProperty("keyboard")] public string Keyboard;
    [JsonProperty("wpm")] public double Wpm;
    [JsonProperty("accuracy")] public double? Accuracy;
    [JsonProperty("seconds")] public double Seconds;
    [JsonProperty("skin")] public string Skin;
    /// <summary>
    /// Starts empty, so a board entry with no trace key gives an empty list.
    /// </summary>
    [JsonProperty("trace")] public List<double> Trace = new();
}

public class RealCar
{
    [JsonProperty("id")] public string Id;
    [JsonProperty("name")] public string Name;
    [JsonProperty("brand")] public string Brand;
    [JsonProperty("year")] public int? Year;
    [JsonProperty("order")] public int Order;
    [JsonProperty("color")] public string Color;
    [JsonProperty("price")] public int Price;
    [JsonProperty("credit")] public CarCredit Credit;
}

public class CarCredit
{
    [JsonProperty("author")] public string Author;
    [JsonProperty("licence")] public string Licence;
    [JsonProperty("url")] public string Url;
}

// Where a racer finished in a race.
public class Standing
{
    public Racer Racer;
    public double Ms;
    public int Place;
}

// The games' score math.
public static class GameScores
{
    /// <summary>
    /// Game id to English name, Hindi name and page path.
    /// </summary>
    public static readonly Dictionary<string, (string Name, string Hi, string Path)> Info =
        new()
        {
            ["vocab"] = ("Vocab Racer", "Vocab Racer", "/games/vocab-racer"),
            ["atoz"] = ("A to Z", "A to Z", "/games/a-to-z"),
            ["race"] = ("Typing Race", "टाइपिंग रेस", "/games/typing-race"),
            ["bubbles"] = ("Bubbles", "बबल्स", "/games/bubbles"),
            ["wordtris"] = ("WordTris", "वर्डट्रिस", "/games/wordtris"),
        };

    // A to Z is a race to the clock — lower time wins. The other games count
    // score up — points or wpm, higher wins.
    public static bool LowerWins(string game) => game == "atoz";
    public static bool IsPoints(string game) => game == "bubbles" || game == "wordtris";
    /// <summary>
    /// True only when a is strictly better, so a tie never beats.
    /// </summary>
    public static bool Beats(string game, double a, double b) => LowerWins(game) ? a < b : a > b;

    // One board per game, mode and keyboard.
    public static string BestKey(string game, string mode, string kb) => game + ":" + mode + ":" + kb;

    public static string ShowScore(string game, double score)
    {
        // Points are rounded and grouped with the en-IN culture's separators; race times keep two
        // decimals.
        if (IsPoints(game)) return Js.Round(score).ToString("#,##0", CultureInfo.GetCultureInfo("en-IN")) + " pts";
        if (LowerWins(game)) return Js.ToFixed(score, 2) + " s";
        return $"{Js.Round(score)} wpm";
    }

    // One finished run — score by how it is played (points / race time /
    // typing wpm), words and level only where the game kept them, stamped now.
    public static GameRun MakeRun(string game, string mode, string keyboard, double seconds, int keys, int wrong,
        int words = 0, double points = 0, int level = 0, string track = null, DateTimeOffset? now = null)
    {
        // Rounds to two decimals through the same rounding Js.Round uses.
        static double Round2(double x) => Js.Round(x * 100) / 100;
        var moment = now ?? DateTimeOffset.UtcNow;
        // 250 keys in 60 seconds gives 250 / 5 / 1 = 50 wpm; zero seconds gives 0.
        double wpm = seconds > 0 ? Round2(keys / 5.0 / (seconds / 60)) : 0;
        // 95 right and 5 wrong keys give 95; no keys at all give 0.
        double accuracy = keys + wrong > 0 ? Round2((double)keys * 100 / (keys + wrong)) : 0;
        return new GameRun
        {
            Id = moment.ToUnixTimeMilliseconds().ToString(),
            Game = game, Mode = mode, Keyboard = keyboard,
            Score = IsPoints(game) ? points : LowerWins(game) ? Round2(seconds) : wpm,
            Wpm = wpm, Accuracy = accuracy, Seconds = Round2(seconds),
            Words = words > 0 ? words : null,
            Level = level > 0 ? level : null,
            Track = track,
            Ranked = false,
            At = Progress.Iso(moment),
        };
    }

    // A game's mode, back into English and Hindi words.
    public static (string En, string Hi) ModeLabel(string game, string mode)
    {
        switch (game)
        {
            case "atoz":
            {
                var m = AtoZ.Modes.FirstOrDefault(x => x.Id == mode);
                // These modes are value types, so a miss gives the default value, with a null Id,
                // and falls back to the raw mode string.
                return m.Id == null ? (mode, mode) : (m.Nav, m.Nhi);
            }
            case "bubbles":
            {
                var m = Arcade.BubblesModes.FirstOrDefault(x => x.Id == mode);
                // Bubbles modes are tested for null instead, and fall back the same way.
                return m == null ? (mode, mode) : (m.En, m.Hi);
            }
            case "wordtris":
            {
                var m = Arcade.WordTrisModes.FirstOrDefault(x => x.Id == mode);
                return m.Id == null ? (mode, mode) : (m.En, m.Hi);
            }
            case "vocab":
                // Vocab modes are a number of seconds; text that does not parse becomes NaN.
                var seconds = double.TryParse(mode, NumberStyles.Float, CultureInfo.InvariantCulture, out var s) ? s : double.NaN;
                // The negated test sends NaN, as well as 60 and up, to minutes: "90" gives 1.5
                // min, "30" gives 30 sec.
                if (!(seconds < 60)) return ($"{Js.ToJsString(seconds / 60)} min", $"{Js.ToJsString(seconds / 60)} मिनट");
                return ($"{Js.ToJsString(seconds)} sec", $"{Js.ToJsString(seconds)} सेकंड");
            default:
                // Only "hindi" is named Hindi; any other mode, or an unknown game, reads as
                // English.
                return mode == "hindi" ? ("Hindi", "हिंदी") : ("English", "अंग्रेज़ी");
        }
    }
}
