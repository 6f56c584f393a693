/*
 * Folder of finished products in a tree: each group holds its products and its child groups, and
 * both lists start empty. It carries the same descriptive properties as SemiproductGroup.
 */
using System.Collections.Generic;

namespace FenroNo.Models {
    /// <summary>
    /// Папка готовой продукции.
    /// </summary>
    public class ProductGroup {
        public System.Guid Id { get; set; }

        /// <summary>
        /// Left out of the JSON when null.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Code { get; set; }

        public string Name { get; set; }

        public string View        { get; set; }
        public string Color       { get; set; }
        public string Consistence { get; set; }
        public string Taste       { get; set; }
        public string StorageConditions { get; set; }

        public bool   Dry   { get; set; }
        public bool   Fat   { get; set; }
        public bool   Suger { get; set; }
        public bool   Salt  { get; set; }
        public double FatFraction { get; set; }

        public string KMA      { get; set; }
        public string BGKP     { get; set; }
        public string Ecoli    { get; set; }
        public string Saureus  { get; set; }
        public string Proteus  { get; set; }
        public string Patogens { get; set; }

        public double DryKoeff { get; set; }
        public double SaltMax  { get; set; }

        public string BioSanpin { get; set; }
        public string Remark    { get; set; }

        /// <summary>
        /// Excluded from both XML and JSON, so it is not read back, and a new object takes its
        /// default of 2.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public int ProductType { get; set; } = 2;

        public List<Product>      Products { get; set; } = new List<Product>();
        /// <summary>
        /// Child folders use the key ProductGroups, the same key DOMRoot uses for top-level
        /// folders, so every level of the tree reads alike.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("ProductGroups")]
        public List<ProductGroup> Groups   { get; set; } = new List<ProductGroup>();
    }
}
