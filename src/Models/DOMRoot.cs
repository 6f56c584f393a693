/*
 * Root object of the JSON tree, holding five lists. Each list starts empty, so a document without
 * one of these sections leaves that list empty rather than null.
 */
using System.Collections.Generic;

namespace FenroNo.Models {
    /// <summary>
    /// Корень дерева для JSON-сериализации FenroNo.
    /// </summary>
    public class DOMRoot {
        /// <summary>
        /// The three group lists are written under JSON keys that differ from their property names;
        /// PlanMenus and Organizations keep their own names.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("IngredientGroups")]
        public List<IngredientGroup> Ingredients {
            get; set;
        } = new List<IngredientGroup>();

        [Newtonsoft.Json.JsonProperty("ProductGroups")]
        public List<ProductGroup> Products {
            get; set;
        } = new List<ProductGroup>();

        [Newtonsoft.Json.JsonProperty("SemiproductGroups")]
        public List<SemiproductGroup> Semiproducts {
            get; set;
        } = new List<SemiproductGroup>();

        public List<PlanMenu> PlanMenus {
            get; set;
        } = new List<PlanMenu>();

        public List<Organization> Organizations {
            get; set;
        } = new List<Organization>();
    }
}
