/*
 * A dated, numbered document with a total, an optional organization reference and a list of
 * PlanMenuDetail rows.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace FenroNo.Models
{
    public class PlanMenu
    {
        public Guid Id { get; set; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Code { get; set; }
        public DateTime DocDate { get; set; }
        public int DocNumber { get; set; }
        /// <summary>
        /// Nullable and dropped from JSON when null, so a document need not name an organization.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Guid? OrganizationId { get; set; }
        public double Total { get; set; }
        public List<PlanMenuDetail> Details { get; set; } = new List<PlanMenuDetail>();
    }
}
