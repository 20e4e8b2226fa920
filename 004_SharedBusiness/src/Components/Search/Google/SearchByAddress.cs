/*
 * Declares the place-details controller and its response model. The place id and key travel in the
 * URL built by GoogleApis.GetUrlSearchFromAddress, and GetLocationByPlaceId reads Result's name,
 * formatted address and Geometry.Location.
 */
using Newtonsoft.Json;
using Shared.Connect.Http.Core;
using Shared.Connect.SerializeByte;

namespace Shared.Business.Components.Search.Google {
    public class SearchByAddressController : HttpUrlAction<SearchByAddressRequest, SearchByAddressResponse> {
        public string GetUrlSearchFromAddress(string placeId, string googleKey) {
            return GoogleApis.GetUrlSearchFromAddress(placeId, googleKey);
        }
    }
    
    public class SearchByAddressRequest {
    }

    public class SearchByAddressResponse {
        [JsonProperty("result")]
        [PropertyIndex(Index = 0)]
        public ResultModel Result { get; set; }
    }

    public class ResultModel {
        [JsonProperty("name")]
        [PropertyIndex(Index = 1)]
        public string Name { get; set; }

        [JsonProperty("formatted_address")]
        [PropertyIndex(Index = 2)]
        public string FormattedAddress { get; set; }

        /// <summary>
        /// Shares the Geometry type with the nearby-search results.
        /// </summary>
        [JsonProperty("geometry")]
        [PropertyIndex(Index = 3)]
        public Geometry Geometry { get; set; }
    }
}
