/*
 * Stores an organization's identifying, address, contact and working-hours text, a default flag
 * and a bank card flag. It also holds four numbered sets of first, middle and last name with a job
 * title.
 */
using System;
using Newtonsoft.Json;

namespace FenroNo.Models
{
    public class Organization
    {
        public Guid Id { get; set; }
        /// <summary>
        /// Left out of JSON when null, while every other string property here is written even when
        /// null.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Code { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Only a flag: nothing in this class keeps it unique across organizations.
        /// </summary>
        public bool IsDefault { get; set; }
        public string Object { get; set; }
        public string OrganizationAddress { get; set; }
        public string ObjectAddress { get; set; }
        public string Phone { get; set; }
        public string INN { get; set; }
        public string Branch { get; set; }
        public string RegInfo { get; set; }
        public string WorkTime { get; set; }
        public bool BankCard { get; set; }
        /// <summary>
        /// The suffixes 1 to 4 form four fixed slots rather than a list, so a fifth slot would need
        /// four more properties.
        /// </summary>
        public string FirstName1 { get; set; }
        public string MiddleName1 { get; set; }
        public string LastName1 { get; set; }
        public string JobTitle1 { get; set; }
        public string FirstName2 { get; set; }
        public string MiddleName2 { get; set; }
        public string LastName2 { get; set; }
        public string JobTitle2 { get; set; }
        public string FirstName3 { get; set; }
        public string MiddleName3 { get; set; }
        public string LastName3 { get; set; }
        public string JobTitle3 { get; set; }
        public string FirstName4 { get; set; }
        public string MiddleName4 { get; set; }
        public string LastName4 { get; set; }
        public string JobTitle4 { get; set; }
    }
}
