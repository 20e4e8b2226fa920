/*
 * Request body for the version 3 history call: the phone number and password, the time of the most
 * recent booking as a plain long, and the lists of IDs to update and to delete. Newtonsoft.Json
 * writes each one under the key in its JsonProperty.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Shared.Connect.Http.ApiHistory
{
    public class HistoryRequestV3
    {
        [JsonProperty("PhoneNumber")]
        public string PhoneNumber { get; set; }
        
        [JsonProperty("Password")]
        public string Password { get; set; }

        [JsonProperty("RecentBookTime")]
        public long RecentBookTime { get; set; }
        [JsonProperty("UpdateIDs")]
        public List<string> UpdateIDs { get; set; }

        [JsonProperty("DeleteIDs")]
        public List<string> DeleteIDs { get; set; }
    }
}
