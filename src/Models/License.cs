/*
 * License data as it is stored in JSON.
 */
namespace FenroNo.Models {
    public class License {
        public string LicenseKeyEnc { get; set; }
        /// <summary>
        /// LicenseKey is excluded from JSON, so only LicenseKeyEnc and the other properties are
        /// written or read.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string LicenseKey    { get; set; }
        public string HardwareId    { get; set; }
        public string LicenseType   { get; set; }
        public System.DateTime IssuedDate { get; set; }
        public System.DateTime? ExpiryDate { get; set; }
        public string Signature { get; set; }
    }
}
