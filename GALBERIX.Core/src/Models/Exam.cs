/*
 * Maps one exam's JSON record onto typed properties through Newtonsoft attributes. List properties
 * start empty, so a missing array reads as an empty list, while Content stays an untyped JObject.
 * FindVariant picks the variant that callers use for a given id.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace GALBERIX.Core.Models
{
    // One exam: its variants, raw content overrides, and the next scheduled test window.

    public class Exam
    {
        [JsonProperty("slug")] public string Slug { get; set; }
        [JsonProperty("name")] public string Name { get; set; }
        [JsonProperty("shortName")] public string ShortName { get; set; }
        [JsonProperty("body")] public string Body { get; set; }
        [JsonProperty("category")] public string Category { get; set; } // state|central|railway|forces|court
        [JsonProperty("posts")] public List<string> Posts { get; set; } = new List<string>();
        [JsonProperty("tags")] public List<string> Tags { get; set; } = new List<string>();
        [JsonProperty("aliases")] public List<string> Aliases { get; set; } = new List<string>();
        [JsonProperty("emblem")] public string Emblem { get; set; }
        [JsonProperty("summary")] public string Summary { get; set; }
        [JsonProperty("variants")] public List<ExamVariant> Variants { get; set; } = new List<ExamVariant>();
        [JsonProperty("content")] public JObject Content { get; set; }
        /// <summary>
        /// With NullValueHandling.Ignore, a null NextTest is left out of written JSON, and a null
        /// in the input leaves the property unset.
        /// </summary>
        [JsonProperty("nextTest", NullValueHandling = NullValueHandling.Ignore)] public NextTest NextTest { get; set; }
        [JsonProperty("notes")] public List<string> Notes { get; set; } = new List<string>();
        [JsonProperty("sources")] public List<ExamSource> Sources { get; set; } = new List<ExamSource>();
        [JsonProperty("lastVerifiedAt")] public string LastVerifiedAt { get; set; }

        // "draft" | "published".
        [JsonProperty("status")] public string Status { get; set; }

        /// <summary>
        /// Matches Id exactly and case-sensitively. When nothing matches, Find(_ =&gt; true)
        /// returns the first variant, so null comes back only for an empty list.
        /// </summary>
        public ExamVariant FindVariant(string id) =>
            Variants.Find(v => v.Id == id) ?? Variants.Find(_ => true);
    }
}
