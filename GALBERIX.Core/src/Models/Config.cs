/*
 * Plain data classes that Newtonsoft.Json fills from JSON, each property bound to the lowercase
 * key in its JsonProperty attribute rather than to its C# name. Showcase holds three lists that
 * all use the single flat ShowcaseItem shape, and nothing here checks which of its fields a given
 * item fills. Properties missing from the JSON keep their defaults: null strings, 0 for Order,
 * false for Typing.
 */
using System.Collections.Generic;

namespace GALBERIX.Core.Models
{
    public class NextTest
    {
        [Newtonsoft.Json.JsonProperty("from")]
        public string From { get; set; }

        [Newtonsoft.Json.JsonProperty("to")]
        public string To { get; set; }

        [Newtonsoft.Json.JsonProperty("note")]
        public string Note { get; set; }
    }

    /// <summary>
    /// One shape serves every Showcase list, so any field may be null on a given item. Order is a
    /// double, so values such as 1.5 can place an item between 1 and 2.
    /// </summary>
    public class ShowcaseItem
    {
        [Newtonsoft.Json.JsonProperty("id")]
        public string Id { get; set; }

        [Newtonsoft.Json.JsonProperty("kind")]
        public string Kind { get; set; }

        [Newtonsoft.Json.JsonProperty("order")]
        public double Order { get; set; }

        [Newtonsoft.Json.JsonProperty("value")]
        public string Value { get; set; }

        [Newtonsoft.Json.JsonProperty("label")]
        public string Label { get; set; }

        [Newtonsoft.Json.JsonProperty("name")]
        public string Name { get; set; }

        [Newtonsoft.Json.JsonProperty("rank")]
        public string Rank { get; set; }

        [Newtonsoft.Json.JsonProperty("exam")]
        public string Exam { get; set; }

        [Newtonsoft.Json.JsonProperty("year")]
        public string Year { get; set; }

        [Newtonsoft.Json.JsonProperty("rollNo")]
        public string RollNo { get; set; }

        [Newtonsoft.Json.JsonProperty("img")]
        public string Img { get; set; }

        [Newtonsoft.Json.JsonProperty("emblem")]
        public string Emblem { get; set; }

        [Newtonsoft.Json.JsonProperty("mark")]
        public string Mark { get; set; }

        [Newtonsoft.Json.JsonProperty("typing")]
        public bool Typing { get; set; }

        [Newtonsoft.Json.JsonProperty("text")]
        public string Text { get; set; }

        [Newtonsoft.Json.JsonProperty("source")]
        public string Source { get; set; }
    }

    /// <summary>
    /// The lists start empty, so a Showcase built in code, or read from JSON that omits a key, has
    /// an empty list there rather than null.
    /// </summary>
    public class Showcase
    {
        [Newtonsoft.Json.JsonProperty("stats")]
        public List<ShowcaseItem> Stats { get; set; } = new List<ShowcaseItem>();

        [Newtonsoft.Json.JsonProperty("selections")]
        public List<ShowcaseItem> Selections { get; set; } = new List<ShowcaseItem>();

        [Newtonsoft.Json.JsonProperty("reviews")]
        public List<ShowcaseItem> Reviews { get; set; } = new List<ShowcaseItem>();
    }

    public class ExamSource
    {
        [Newtonsoft.Json.JsonProperty("label")]
        public string Label { get; set; }

        [Newtonsoft.Json.JsonProperty("url")]
        public string Url { get; set; }

        [Newtonsoft.Json.JsonProperty("checkedOn")]
        public string CheckedOn { get; set; }
    }
}
