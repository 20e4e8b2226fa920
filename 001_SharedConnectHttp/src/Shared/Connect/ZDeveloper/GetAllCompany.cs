using System.Collections.Generic;
using Newtonsoft.Json;

namespace Shared.Connect.ZDeveloper
{
    public class GetAllCompanyRequest
    {
    }

    /// <summary>Every company the backend serves, with its domains and colours.</summary>
    public class GetAllCompanyResponse
    {
        [JsonProperty(PropertyName = "Companies")]
        public List<CompanyItem> Companies { get; set; }
    }
}
