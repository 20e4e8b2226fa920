using Newtonsoft.Json;
using Shared.Connect.SerializeByte;

namespace Shared.Connect.Http.OrderTrip
{
    /// <summary>Price of one vehicle type as the older booking message carries it (InitBook's ChildPrices).</summary>
    public class VehicleWithPrice
    {
        [PropertyIndex(Index = 0)]
        public int CarType { get; set; }

        [PropertyIndex(Index = 1)]
        public int Price { get; set; }
    }

    /// <summary>
    /// Price of one vehicle type in a V4 price check; V3 adds driver prices, surcharges and
    /// display hints to it.
    /// </summary>
    public class VehicleWithPriceV2
    {
        [JsonProperty(PropertyName = "CarType")]
        public int CarType { get; set; }

        [JsonProperty(PropertyName = "Price")]
        public int Price { get; set; }

        [JsonProperty(PropertyName = "MaxPrice")]
        public int MaxPrice { get; set; }

        [JsonProperty(PropertyName = "MoneySale")]
        public int MoneySale { get; set; }

        [JsonProperty(PropertyName = "PercentSale")]
        public int PercentSale { get; set; }

        [JsonProperty(PropertyName = "ValueSale")]
        public int ValueSale { get; set; }

        [JsonProperty(PropertyName = "SuggestSaleCode")]
        public string SuggestSaleCode { get; set; }
    }
}
