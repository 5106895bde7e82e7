/*
 * Plain data classes that Newtonsoft.Json fills from JSON by the names in their JsonProperty
 * attributes: a Course holds Units, and each Unit holds Lessons. Level, CourseFaq, HandShape and
 * HandsData carry other JSON payloads. LessonRef is built in code and ties a lesson to its unit,
 * an index and a following lesson. Nullable numbers such as Goal, Acc, TimeSec, MinWords and
 * Unit.Level stay null when their key is missing from the JSON, which keeps an absent value apart
 * from an explicit zero.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GALBERIX.Core.Learn
{
    public class Lesson
    {
        [JsonProperty("id")] public string Id;
        [JsonProperty("kind")] public string Kind;
        [JsonProperty("title")] public string[] Title;
        [JsonProperty("keys")] public List<string> Keys;
        [JsonProperty("pool")] public string Pool;
        [JsonProperty("text")] public List<string> Text;
        [JsonProperty("tip")] public string[] Tip;
        [JsonProperty("goal")] public double? Goal;
        [JsonProperty("final")] public bool Final;
        [JsonProperty("pro")] public bool Pro;
        [JsonProperty("acc")] public double? Acc;
        [JsonProperty("blind")] public bool Blind;
        [JsonProperty("timeSec")] public double? TimeSec;
        [JsonProperty("source")] public string Source;
        [JsonProperty("hand")] public string Hand;
        [JsonProperty("longWords")] public bool LongWords;
        [JsonProperty("minWords")] public int? MinWords;
        /// <summary>
        /// MemberwiseClone makes a shallow copy, so only Id differs. The arrays and lists (Title,
        /// Keys, Text, Tip) are shared with the original, and editing one of them in the copy also
        /// changes the source lesson.
        /// </summary>
        public Lesson With(string id) { var l = (Lesson)MemberwiseClone(); l.Id = id; return l; }
    }

    public class Unit
    {
        [JsonProperty("id")] public string Id;
        [JsonProperty("title")] public string[] Title;
        [JsonProperty("sub")] public string[] Sub;
        [JsonProperty("lessons")] public List<Lesson> Lessons;
        [JsonProperty("level")] public int? Level;
    }

    public class Course
    {
        [JsonProperty("id")] public string Id;
        [JsonProperty("keyboard")] public string Keyboard;
        [JsonProperty("language")] public string Language;
        [JsonProperty("name")] public string Name;
        [JsonProperty("nameHi")] public string NameHi;
        [JsonProperty("blurb")] public string[] Blurb;
        [JsonProperty("exams")] public string Exams;
        [JsonProperty("units")] public List<Unit> Units;
    }

    public class Level
    {
        [JsonProperty("n")] public int N;
        [JsonProperty("title")] public string[] Title;
        [JsonProperty("sub")] public string[] Sub;
    }

    public class CourseFaq
    {
        [JsonProperty("q")] public string Q;
        [JsonProperty("a")] public string A;
        [JsonProperty("qHi")] public string QHi;
        [JsonProperty("aHi")] public string AHi;
    }

    public class HandShape
    {
        [JsonProperty("d")] public string D;
        /// <summary>
        /// Deserialized as a JSON number array of any length; nothing here checks how many entries
        /// it has.
        /// </summary>
        [JsonProperty("tip")] public double[] Tip;
        [JsonProperty("len")] public double Len;
    }

    public class HandsData
    {
        [JsonProperty("w")] public double W;
        [JsonProperty("h")] public double H;
        /// <summary>
        /// Shapes uses the dictionary's default string comparer, so lookups must match the JSON key
        /// exactly.
        /// </summary>
        [JsonProperty("shapes")] public Dictionary<string, HandShape> Shapes;
    }

    public class LessonRef
    {
        /// <summary>
        /// LessonRef has no JsonProperty attributes, so it is filled by code rather than read from
        /// course JSON.
        /// </summary>
        public Unit Unit;
        public Lesson Lesson;
        public int Index;
        public Lesson Next;
    }
}
