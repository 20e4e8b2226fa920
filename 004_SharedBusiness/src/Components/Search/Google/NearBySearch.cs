/*
 * Declares the nearby-search controller and the JSON models for its results.
 * NearBySearchController only forwards to GoogleApis for the URL, and HttpUrlAction supplies the
 * request. Geometry and LocationModel are also reused by the place-details response in
 * SearchByAddress.cs.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Shared.Connect.Http.Core;
using Shared.Connect.SerializeByte;

namespace Shared.Business.Components.Search.Google {
    public class NearBySearchController : HttpUrlAction<NearBySearchRequest, NearBySearchResponse> {
        public string GetUrlNearBySearch(double lat, double lng, string googleKey) {
            return GoogleApis.GetUrlNearBySearch(lat, lng, googleKey);
        }
    }
    
    public class NearBySearchRequest {
    }

    public class NearBySearchResponse {
        [JsonProperty("results")]
        [PropertyIndex(Index = 0)]
        public List<AddressJson> Results { get; set; }
    }

    public class AddressJson {
        [JsonProperty("name")]
        [PropertyIndex(Index = 1)]
        public string Name { get; set; }

        [JsonProperty("vicinity")]
        [PropertyIndex(Index = 2)]
        public string Vicinity { get; set; }

        [JsonProperty("place_id")]
        [PropertyIndex(Index = 3)]
        public string PlaceId { get; set; }

        [JsonProperty("geometry")]
        [PropertyIndex(Index = 4)]
        public Geometry Geometry { get; set; }
    }


    public class Geometry {
        [JsonProperty("location")]
        [PropertyIndex(Index = 0)]
        public LocationModel Location { get; set; }
    }

    public class LocationModel {
        [JsonProperty("lat")]
        [PropertyIndex(Index = 0)]
        public float Lat { get; set; }

        [JsonProperty("lng")]
        [PropertyIndex(Index = 1)]
        public float Lng { get; set; }
    }
}
