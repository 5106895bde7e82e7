/*
 * Leaderboard shapes that Newtonsoft.Json fills from server JSON, each field bound to the key
 * named in its JsonProperty attribute. A Board carries the top entries, two BoardRank placings and
 * a BoardStats block. That block reuses BoardMetrics for its Topper and Average rows and lists
 * histogram bars as from/to/count ranges. The types only hold decoded values and compute nothing.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GALBERIX.Core.Api {
    public sealed class BoardEntry {
        [JsonProperty("rank")] public int Rank;
        [JsonProperty("name")] public string Name;
        [JsonProperty("user")] public string User;
        [JsonProperty("net")] public double Net;
        [JsonProperty("accuracy")] public double Accuracy;
        [JsonProperty("qualified")] public bool Qualified;
        [JsonProperty("me")] public bool Me;
    }

    // The viewer's own place. net/accuracy/qualified may be null.
    public sealed class BoardRank {
        /// <summary>
        /// Unlike BoardEntry, the score fields here are nullable, so a missing key reads as null
        /// rather than 0.
        /// </summary>
        [JsonProperty("rank")] public int Rank;
        [JsonProperty("of")] public int Of;
        [JsonProperty("net")] public double? Net;
        [JsonProperty("accuracy")] public double? Accuracy;
        [JsonProperty("qualified")] public bool? Qualified;
    }

    public sealed class BoardMetrics {
        [JsonProperty("net")] public double Net;
        [JsonProperty("gross")] public double Gross;
        [JsonProperty("accuracy")] public double Accuracy;
        [JsonProperty("full")] public double Full;
        [JsonProperty("half")] public double Half;
        [JsonProperty("backspaces")] public double Backspaces;
    }

    public sealed class HistBar {
        [JsonProperty("from")] public double From;
        [JsonProperty("to")] public double To;
        [JsonProperty("count")] public int Count;
    }

    public sealed class BoardStats {
        [JsonProperty("avgNet")] public double AvgNet;
        [JsonProperty("medianNet")] public double MedianNet;
        [JsonProperty("qualifiedPct")] public double QualifiedPct;
        [JsonProperty("topper")] public BoardMetrics Topper;
        [JsonProperty("average")] public BoardMetrics Average;
        /// <summary>
        /// Starts as an empty list, so if the JSON lacks this key the field stays empty instead of
        /// null.
        /// </summary>
        [JsonProperty("hist")] public List<HistBar> Hist = new List<HistBar>();
    }

    public sealed class Board {
        [JsonProperty("people")] public int People;
        [JsonProperty("minStats")] public int MinStats;
        [JsonProperty("heldAbove")] public double HeldAbove;
        /// <summary>
        /// Same as Hist: an absent key leaves an empty list, not null.
        /// </summary>
        [JsonProperty("top")] public List<BoardEntry> Top = new List<BoardEntry>();
        [JsonProperty("mine")] public BoardRank Mine;
        [JsonProperty("you")] public BoardRank You;
        [JsonProperty("stats")] public BoardStats Stats;
    }
}
