/*
 * Forms a tree in which each group holds its own ingredients plus child groups of the same type,
 * nested to any depth.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace FenroNo.Models
{
    public class IngredientGroup
    {
        public Guid Id { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Code { get; set; }
        public string Name { get; set; }
        [XmlIgnore]
        [JsonIgnore]
        public int ProductType { get; set; }
        public List<Ingredient> Ingredients { get; set; } = new List<Ingredient>();
        /// <summary>
        /// Named IngredientGroups in JSON only, while XML keeps the property name Groups.
        /// </summary>
        [JsonProperty("IngredientGroups")]
        public List<IngredientGroup> Groups { get; set; } = new List<IngredientGroup>();
    }
}
