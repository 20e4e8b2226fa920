using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Shared.Connect.Http.Core;
using Shared.Core.Log;
using Shared.Core.Model;

namespace Shared.Connect.BASearch
{
    /// <summary>
    /// A call to the partner's address search (ValneFen v2): the body is posted as JSON to the
    /// service's address + "api/" + the class name up to "Controller", with the key in the ApiKey
    /// header; the reply is {Status, Data}. Null when the call fails.
    /// </summary>
    public abstract class BaSearchAction<TBody> where TBody : class
    {
        private readonly HttpParams _httpParams = new HttpParams();

        protected BaSearchAction()
        {
            _httpParams.MethodName = GetType().Name.Split(new[] { "Controller" }, StringSplitOptions.None)[0];
            _httpParams.RequestUri = "api/" + _httpParams.MethodName;
        }

        public BaSearchAction<TBody> SetUrl(string url)
        {
            _httpParams.Url = url;
            return this;
        }

        public async Task<SearchViewResponse> Post(HttpRequest<TBody, HttpHeader> request)
        {
            _httpParams.RequestHeaders = new Dictionary<string, string> { ["ApiKey"] = request.Headers?.ApiKey ?? string.Empty };
            try
            {
                return await new HttpService(_httpParams).RequestByJson<SearchViewResponse>(request.Body);
            }
            catch (Exception e)
            {
                Logger.Debug("API Error -" + _httpParams.RequestUri, e.Message);
                return null;
            }
        }
    }

    /// <summary>Places whose address matches the text, nearest the point first, within Distance metres.</summary>
    public class SearchController : BaSearchAction<SearchViewRequest>
    {
    }

    /// <summary>The places an address text names (its coordinates).</summary>
    public class Add2GeoController : BaSearchAction<Add2GeoRequest>
    {
    }

    public class HttpRequest<TBody, THeader>
    {
        public THeader Headers { get; set; }
        public TBody Body { get; set; }
    }

    public class HttpHeader
    {
        public string ApiKey { get; set; }
    }

    public class SearchViewRequest
    {
        public string Keys { get; set; }
        public int Distance { get; set; }
        public int Size { get; set; }
        public double Lat { get; set; }
        public double Lng { get; set; }
    }

    public class Add2GeoRequest
    {
        public string Keys { get; set; }
    }

    public class SearchViewResponse
    {
        public bool Status { get; set; }
        public List<SearchAddressModel> Data { get; set; }
    }

    public class SearchAddressModel
    {
        public string Name { get; set; }
        public string Address { get; set; }
        /// <summary>The text that finds this place again (Add2Geo).</summary>
        public string Searchstr { get; set; }
        public List<LatLng> Coords { get; set; }

        /// <summary>The place's first point; 0,0 when it has none.</summary>
        public LatLng GetFirstCoords() => Coords?.FirstOrDefault() ?? new LatLng();
    }
}
