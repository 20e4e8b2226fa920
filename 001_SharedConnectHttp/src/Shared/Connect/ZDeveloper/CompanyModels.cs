/*
 * Declares a JSON action named "GetAllCompany" and the CompanyItem row it deals in. Each row pairs
 * a company id and name with a TCP host and port, HTTP and web domains, and two colour strings.
 */
using Newtonsoft.Json;

namespace Shared.Connect.ZDeveloper
{
    //-------------- Get All Company -------------
    public class GetAllCompanyController : Http.Core.HttpJsonAction<GetAllCompanyRequest, GetAllCompanyResponse> {
        /// <summary>
        /// Unlike the HttpAction overrides in the Http namespace, this HttpJsonAction override is
        /// protected rather than public.
        /// </summary>
        protected override string GetMethodName() {
            return "GetAllCompany";
        }
    }

    public class CompanyItem
    {
        [JsonProperty(PropertyName = "PK_CompanyID")]
        public int PK_CompanyID { get; set; }

        [JsonProperty(PropertyName = "CompanyName")]
        public string CompanyName { get; set; }

        [JsonProperty(PropertyName = "TCPDomain")]
        public string TCPDomain { get; set; }

        /// <summary>
        /// TCPPort is an int, so JSON with no TCPPort property leaves it at 0 when deserialized.
        /// </summary>
        [JsonProperty(PropertyName = "TCPPort")]
        public int TCPPort { get; set; }

        [JsonProperty(PropertyName = "HTTPDomain")]
        public string HTTPDomain { get; set; }

        [JsonProperty(PropertyName = "WebDomain")]
        public string WebDomain { get; set; }

        [JsonProperty(PropertyName = "PrimaryColor")]
        public string PrimaryColor { get; set; }

        [JsonProperty(PropertyName = "SecondColor")]
        public string SecondColor { get; set; }
    }
}
