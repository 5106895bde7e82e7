/*
 * Record shapes for lesson results and key scores. Newtonsoft.Json attributes give most fields
 * short property names, and the tuple lists are marked JsonIgnore, so they are neither written nor
 * read. KeyScore has no attributes and uses default member names.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GALBERIX.Core.Learn
{
    public class Press
    {
        [JsonProperty("want")] public string Want;
        [JsonProperty("got")] public string Got;
        [JsonProperty("t")] public double T;
        /// <summary>
        /// Help is omitted from the JSON when it is null.
        /// </summary>
        [JsonProperty("help", NullValueHandling = NullValueHandling.Ignore)] public bool? Help;
    }

    public class KeyStat
    {
        [JsonProperty("n")] public int N;
        [JsonProperty("miss")] public int Miss;
        [JsonProperty("ms")] public double Ms;
        [JsonProperty("timed")] public int Timed;
    }

    public class FingerStat
    {
        [JsonProperty("n")] public int N;
        [JsonProperty("miss")] public int Miss;
    }

    public class LessonResult
    {
        [JsonProperty("wpm")] public double Wpm;
        [JsonProperty("accuracy")] public double Accuracy;
        [JsonProperty("correct")] public int Correct;
        [JsonProperty("wrong")] public int Wrong;
        [JsonProperty("seconds")] public double Seconds;
        [JsonProperty("keys")] public Dictionary<string, KeyStat> Keys;
        [JsonProperty("fingers")] public Dictionary<string, FingerStat> Fingers;

        /// <summary>
        /// Tuple lists are not serialised, so a deserialised result has null Confusions and
        /// Hesitations.
        /// </summary>
        [JsonIgnore] public List<(string Want, string Got, int N)> Confusions;
        [JsonProperty("rhythm")] public double Rhythm;
        [JsonProperty("gaps")] public List<double> Gaps;
        [JsonIgnore] public List<(string Key, int N)> Hesitations;
        [JsonProperty("unaided")] public double Unaided;
    }

    public class KeyScore
    {
        public string Id;
        public double Accuracy;
        public double Ms;
        public int Samples;
        public double Weakness;
    }
}
