/*
 * A map point as latitude and longitude, stored in JSON under the keys Lat and Lng.
 */
using Newtonsoft.Json;

namespace Shared.Core.Model
{
    public class LatLng
    {
        [JsonProperty("Lat")]
        public double Lat { get; set; }

        [JsonProperty("Lng")]
        public double Lng { get; set; }
    }
}
