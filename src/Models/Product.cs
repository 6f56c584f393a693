/*
 * A named item with a state, a remark and its own list of recipes, whose ProductType defaults to
 * 2.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace FenroNo.Models
{
    public class Product
    {
        public Guid Id { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Code { get; set; }
        public string Name { get; set; }
        public int State { get; set; }
        public string Remark { get; set; }
        /// <summary>
        /// Not serialized, so after loading it is 2 again from the initializer.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public int ProductType { get; set; } = 2;

        public List<Recipe> Recipes { get; set; } = new List<Recipe>();
    }
}
