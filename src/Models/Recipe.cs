/*
 * One recipe document for a product, holding its date, number, price, output, descriptive texts,
 * an optional organization and its RecipeDetail rows.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace FenroNo.Models
{
    public class Recipe
    {
        public Guid Id { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Code { get; set; }
        public DateTime DocDate { get; set; }
        public int DocNumber { get; set; }
        public bool IsDefault { get; set; }
        public double Price { get; set; }
        public double Output { get; set; }
        public string OutputText { get; set; }
        public string Technology { get; set; }
        public string View { get; set; }
        public string Color { get; set; }
        public string Consistence { get; set; }
        public string Taste { get; set; }
        public string MenuDescription { get; set; }
        public string TechSource { get; set; }
        /// <summary>
        /// A plain Guid, so a recipe read without this value gets Guid.Empty rather than null.
        /// </summary>
        public Guid ProductId { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Guid? OrganizationId { get; set; }
        /// <summary>
        /// Ignored by both serializers, so only OrganizationId is stored. After loading, this stays
        /// null until code sets it from that id.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public Organization Organization { get; set; }
        public List<RecipeDetail> Details { get; set; } = new List<RecipeDetail>();
    }
}
