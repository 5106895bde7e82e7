/*
 * Holds one typing passage as read from JSON. Text defaults to empty and ExamSlugs to an empty
 * list, while Topics has no default and stays null when absent. WordCount and CharCount are
 * nullable, so a missing count stays distinct from zero.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace GALBERIX.Core.Models
{
    // A typing passage. Identity: id -> slug -> title.
    public class Passage
    {
        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)] public string Id { get; set; }
        [JsonProperty("slug", NullValueHandling = NullValueHandling.Ignore)] public string Slug { get; set; }
        [JsonProperty("title")] public string Title { get; set; }
        [JsonProperty("language")] public string Language { get; set; }
        [JsonProperty("text")] public string Text { get; set; } = "";
        [JsonProperty("layout")] public string Layout { get; set; }
        [JsonProperty("category")] public string Category { get; set; }
        [JsonProperty("topics")] public List<string> Topics { get; set; }
        [JsonProperty("difficulty")] public string Difficulty { get; set; }
        /// <summary>
        /// This field and Id, Slug and Credit are left out of written JSON when null.
        /// </summary>
        [JsonProperty("kruti", NullValueHandling = NullValueHandling.Ignore)] public string Kruti { get; set; }
        [JsonProperty("wordCount")] public int? WordCount { get; set; }
        [JsonProperty("charCount")] public int? CharCount { get; set; }
        [JsonProperty("credit", NullValueHandling = NullValueHandling.Ignore)] public string Credit { get; set; }
        /// <summary>
        /// The ?? operator skips only null, so an empty Id still wins over Slug. JsonIgnore keeps
        /// this derived value out of the JSON.
        /// </summary>
        [JsonIgnore] public string Key => Id ?? Slug ?? Title;                 // stable join key
        [JsonProperty("examSlugs")] public List<string> ExamSlugs { get; set; } = new List<string>();
    }
}
