/*
 * Fetches Google Places autocomplete predictions and resolves a chosen prediction's place id into
 * coordinates. The controller inherits its HTTP Get from HttpUrlAction, typed to deserialize
 * GoogleSearchResponse. GetLocationByPlaceId instead creates a SearchByAddressController to call
 * the details endpoint.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Collections.Generic;
using Shared.Business.Models;
using Shared.Connect.Http.Core;
using Shared.Core.Log;

namespace Shared.Business.Components.Search.Google {
    public class GoogleAutoCompleteController : HttpUrlAction<GoogleSearchRequest, GoogleSearchResponse> {
        public string GetUrlAutoComplete(double lat, double lng, string googleKey, string searchText, Config.AutoSearchType type) {
            // The search radius comes from the type's Distance.
            return GoogleApis.GetUrlAutoComplete(lat, lng, googleKey, searchText, type.Distance);
        }

        /// <summary>
        /// There are three outcomes. A filled address is returned on success. An empty BaAddress is
        /// returned when Get returns null. Null is returned when anything throws, including a
        /// response with no result or geometry, which fails on the property chain below.
        /// </summary>
        public async Task<BaAddress> GetLocationByPlaceId(string placeId, Config.AutoSearchType type) {
            try {
                var result   = new BaAddress();
                var req      = new SearchByAddressController();
                var url      = req.GetUrlSearchFromAddress(placeId, type.KeyGoogle);
                var response = await req.Get(url);
                if (response == null) {
                    return result;
                }

                var detail = response.Result;
                return new BaAddress {
                    Name             = detail.Name,
                    FormattedAddress = detail.FormattedAddress,
                    Lat              = detail.Geometry.Location.Lat,
                    Lng              = detail.Geometry.Location.Lng
                };
            } catch (Exception e) {
                Logger.Debug("BACHK_SearchAddress_Error: ", e.Message);
                return null;
            }
        }
    }
    
    public class GoogleSearchRequest {
    }

    public class GoogleSearchResponse {
        [JsonProperty("predictions")]
        public List<Prediction> Predictions { get; set; }
    }

    public class Prediction {
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// The API's full description text is exposed as FormattedAddress.
        /// </summary>
        [JsonProperty("description")]
        public string FormattedAddress { get; set; }

        [JsonProperty("place_id")]
        public string PlaceId { get; set; }
        
        /// <summary>
        /// This holds main_text, the short place name that becomes BaAddress.Name.
        /// </summary>
        [JsonProperty("structured_formatting")]
        public StructuredFormatting StructuredFormatting { get; set; }
    }
    
    public class StructuredFormatting {
        [JsonProperty("main_text")]
        public string Name { get; set; }
    }
}
