/*
 * Holds one ingredient's identity, units and cost, its nutrient values, a set of yes/no content
 * flags and a list of Process entries. Newtonsoft.Json and XmlSerializer read and write it through
 * its public properties. Semiproduct repeats the same nutrient and flag properties, so the two
 * stay parallel only if they are edited together.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace FenroNo.Models
{
    public class Ingredient
    {
        public Guid Id { get; set; }
        /// <summary>
        /// Left out of JSON output when null, so a missing code writes no key at all rather than a
        /// null value.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Code { get; set; }
        /// <summary>
        /// Excluded from both XML and JSON, so it is never stored, and with no initializer it is 0
        /// after any deserialization.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public int ProductType { get; set; }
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
        /// Starts as an empty list, so a newly constructed ingredient can take processes without a
        /// null check.
        /// </summary>
        public List<Process> Processes { get; set; } = new List<Process>();
    }
}
