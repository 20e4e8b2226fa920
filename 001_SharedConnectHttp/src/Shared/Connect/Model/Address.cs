using Newtonsoft.Json;
using Shared.Connect.SerializeByte;

namespace Shared.Connect.Model
{
    /// <summary>
    /// A place as the API carries it: JSON in the HTTP calls, inline [PropertyIndex] fields in the
    /// booking message.
    /// </summary>
    public class Address
    {
        [PropertyIndex(Index = 0)]
        [JsonProperty("Name")]
        public string Name { get; set; }

        [PropertyIndex(Index = 1)]
        [JsonProperty("FormattedAddress")]
        public string FormattedAddress { get; set; }

        [PropertyIndex(Index = 2)]
        [JsonProperty("Lat")]
        public float Lat { get; set; }

        [PropertyIndex(Index = 3)]
        [JsonProperty("Lng")]
        public float Lng { get; set; }
    }
}
