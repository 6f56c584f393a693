/*
 * Mirrors Ingredient's units, cost, nutrient values and content flags. Besides its processes, it
 * also carries its own list of Recipe objects.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace FenroNo.Models
{
    public class Semiproduct
    {
        public Guid Id { get; set; }
        /// <summary>
        /// Dropped from JSON when null, like the Code properties of the other models.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Code { get; set; }
        public string Name { get; set; }
        public int State { get; set; }
        public string Units { get; set; }
        public double Grams { get; set; }
        public double Cost { get; set; }
        public double Proteins { get; set; }
        public double Fats { get; set; }
        public double Carbohydrates { get; set; }
        public double Dry { get; set; }
        public double Suger { get; set; }
        public double Fat { get; set; }
        public double Salt { get; set; }
        public double Alcohol { get; set; }
        public bool DietarySupplements { get; set; }
        public bool GMO { get; set; }
        public bool Colorants { get; set; }
        public bool Ethanol { get; set; }
        public bool Peanut { get; set; }
        public bool Aspartame { get; set; }
        public bool Mustard { get; set; }
        public bool Sulfur { get; set; }
        public bool Gluten { get; set; }
        public bool Sesame { get; set; }
        public bool Lupin { get; set; }
        public bool ShellFish { get; set; }
        public bool Milk { get; set; }
        public bool Nuts { get; set; }
        public bool Crustaceans { get; set; }
        public bool Fish { get; set; }
        public bool Selery { get; set; }
        public bool Soy { get; set; }
        public bool Eggs { get; set; }
        public string Remark { get; set; }
        /// <summary>
        /// Skipped by both serializers, and the initializer makes it 1 on every new or deserialized
        /// instance. This differs from Product's 2 and Ingredient's default 0.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public int ProductType { get; set; } = 1;
        /// <summary>
        /// Both lists start empty, so code can add to them straight after construction without a
        /// null check.
        /// </summary>
        public List<Process> Processes { get; set; } = new List<Process>();
        public List<Recipe> Recipes { get; set; } = new List<Recipe>();
    }
}
