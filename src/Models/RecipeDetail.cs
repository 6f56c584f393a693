/*
 * A single recipe line with its position, its brutto, netto and output amounts, three flags, and
 * an optional title, product id and process id.
 */
using System;
using Newtonsoft.Json;

namespace FenroNo.Models
{
    public class RecipeDetail
    {
        public int Order { get; set; }
        /// <summary>
        /// Title, ProductId and ProcessId are each left out of JSON when null, while the numbers
        /// and flags are always written.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Title { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Guid? ProductId { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Guid? ProcessId { get; set; }
        public double Brutto { get; set; }
        public double Netto { get; set; }
        public bool NettoSum { get; set; }
        public double Output { get; set; }
        public bool OutputSum { get; set; }
        public bool ReportSemiproduct { get; set; }
    }
}
