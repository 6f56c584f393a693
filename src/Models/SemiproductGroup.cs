/*
 * Folder of semiproducts in a tree: each group lists its semiproducts and its child groups, and
 * can point back to its parent. Both lists start empty.
 */
using System.Collections.Generic;

namespace FenroNo.Models {
    /// <summary>
    /// Папка полуфабрикатов.
    /// </summary>
    public class SemiproductGroup {
        public System.Guid Id { get; set; }

        /// <summary>
        /// Left out of the JSON when null.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        public string Code { get; set; }

        public string Name { get; set; }

        // ---- Органолептические показатели ----
        public string View        { get; set; }
        public string Color       { get; set; }
        public string Consistence { get; set; }
        public string Taste       { get; set; }

        // ---- Условия хранения ----
        public string StorageConditions { get; set; }

        // ---- Расчётные коэффициенты ----
        public bool   Dry   { get; set; }
        public bool   Fat   { get; set; }
        public bool   Suger { get; set; }
        public bool   Salt  { get; set; }
        public double FatFraction { get; set; }

        // ---- Микробиологические показатели ----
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
        /// The parent link is excluded from XML serialization only.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public SemiproductGroup ParentGroup { get; set; }

        /// <summary>
        /// Excluded from XML and JSON, so it is not read back, and a new object holds 1 where
        /// ProductGroup holds 2.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public int ProductType { get; set; } = 1;

        public List<Semiproduct>      Semiproducts { get; set; } = new List<Semiproduct>();
        /// <summary>
        /// Child folders use the key SemiproductGroups, matching the key of DOMRoot's top-level
        /// semiproduct folders.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("SemiproductGroups")]
        public List<SemiproductGroup> Groups       { get; set; } = new List<SemiproductGroup>();
    }
}
