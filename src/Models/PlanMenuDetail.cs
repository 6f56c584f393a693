using System;
using Newtonsoft.Json;

namespace FenroNo.Models
{
    public class PlanMenuDetail
    {
        public int Order { get; set; }
        /// <summary>
        /// ProductId is omitted from JSON when null, as in RecipeDetail.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Guid? ProductId { get; set; }
        public double Quantity { get; set; }
        public double Price { get; set; }
        public double Total { get; set; }
        public double Cost { get; set; }
    }
}
