/*
 * Declares the JSON shapes for creating several trips in one call and for the per-trip results.
 * InitMultiTripRequest.Trips holds InitMultiTripItem entries. Each entry carries addresses,
 * vehicle and company filters, prices per car type in TripPrices, and an optional NewOrderTrip
 * block next to the IsOrderTrip flag. InitMultiTripResponse returns its results as a list of
 * InitMultiTripBookStateItem. Every property maps to a JSON key through JsonProperty. Renaming a
 * property therefore leaves the wire name unchanged, while changing the attribute text changes
 * what the server sees.
 */
using Shared.Connect.SerializeByte;
using System.Collections.Generic;
using Newtonsoft.Json;
using Shared.Connect.Constant;
using Shared.Connect.Http.Core;
using Shared.Connect.Model;
using Shared.Core.Log;
using Shared.Core.Model;

namespace Shared.Connect.Http.OrderTrip
{
    public class InitMultiTripItem
    {
        [JsonProperty("BookId")]
        public string BookId { set; get; }

        [JsonProperty("CompanyId")]
        public int CompanyId { get; set; }

        [JsonProperty("CatchedTime")]
        public double CatchedTime { get; set; }

        /// <summary>
        /// The full type name pins Address to Shared.Connect.Model, even though Shared.Core.Model
        /// is also imported. FromAddress, ToAddress and OtherAddress all use it.
        /// </summary>
        [JsonProperty("FromAddress")]
        public Shared.Connect.Model.Address FromAddress { get; set; }

        [JsonProperty("ToAddress")]
        public Shared.Connect.Model.Address ToAddress { get; set; }

        [JsonProperty("CurrentLatLng")]
        public LatLng CurrentLatLng { get; set; }

        /// <summary>
        /// CountCar, BookType, Priority and SearchType are bytes, so each can carry only values
        /// from 0 to 255.
        /// </summary>
        [JsonProperty("CountCar")]
        public byte CountCar { get; set; }

        [JsonProperty("CarType")]
        public int CarType { get; set; }

        [JsonProperty("BookType")]
        public byte BookType { get; set; }

        [JsonProperty("Priority")]
        public byte Priority { get; set; }

        [JsonProperty("IsReceivedCall")]
        public bool IsReceivedCall { get; set; }

        [JsonProperty("Comment")]
        public string Comment { get; set; }

        [JsonProperty("SaleOffCode")]
        public string SaleOffCode { get; set; }

        /// <summary>
        /// VehiclesDeny lists vehicles as strings, while the two company lists below hold int ids.
        /// </summary>
        [JsonProperty("VehiclesDeny")]
        public List<string> VehiclesDeny { get; set; }

        [JsonProperty("RouteId")]
        public int RouteId { get; set; }

        [JsonProperty("SearchType")]
        public byte SearchType { get; set; }

        [JsonProperty("CompanyIdsFavorite")]
        public List<int> CompanyIdsFavorite { get; set; }
        
        [JsonProperty("CompanyIdsDeny")]
        public List<int> CompanyIdsDeny { get; set; }
        
        [JsonProperty("OldBookId")]
        public string OldBookId { get; set; }

        [JsonProperty("Distance")]
        public float Distance { get; set; }

        [JsonProperty("BookTripType")]
        public BookTripType BookTripType { get; set; }
        
        /// <summary>
        /// Holds a list of MultiVehicleWithPrice entries, each keyed by an int CarType, the same
        /// form as the item's own CarType.
        /// </summary>
        [JsonProperty("TripPrices")]
        public List<MultiVehicleWithPrice> TripPrices { get; set; }

        [JsonProperty("OtherAddress")]
        public Shared.Connect.Model.Address OtherAddress { get; set; }

        [JsonProperty("IsOrderTrip")]
        public bool IsOrderTrip { get; set; }

        [JsonProperty("OrderTrip")]
        public NewOrderTrip OrderTrip { get; set; }
    }
    
    /// <summary>
    /// Price and DriverPrice are whole ints with no fractional part; PriceType is a byte.
    /// </summary>
    public class MultiVehicleWithPrice
    {
        [JsonProperty("CarType")]
        public int CarType { get; set; }
        
        [JsonProperty("Price")]
        public int Price { get; set; }
        
        [JsonProperty("PriceType")]
        public byte PriceType { get; set; }
        
        [JsonProperty("DriverPrice")]
        public int DriverPrice { get; set; }
    }
    
    /// <summary>
    /// The PropertyIndex values run from 0 to 18 in declaration order, with no gaps or repeats. A
    /// new property would take 19, and reordering or reusing an index changes that numbering.
    /// </summary>
    public class NewOrderTrip
    {
        [JsonProperty("GoodsPrice")]
        [PropertyIndex(Index = 0)]
        public int GoodsPrice { get; set; }
        
        [JsonProperty("ToName")]
        [PropertyIndex(Index = 1)]
        public string ToName { get; set; }
        
        [JsonProperty("ToPhone")]
        [PropertyIndex(Index = 2)]
        public string ToPhone { get; set; }
        
        [JsonProperty("GoodsTypeId")]
        [PropertyIndex(Index = 3)]
        public int GoodsTypeId { get; set; }
        
        [JsonProperty("WeightId")]
        [PropertyIndex(Index = 4)]
        public int WeightId { get; set; }
        
        [JsonProperty("GoodsNote")]
        [PropertyIndex(Index = 5)]
        public string GoodsNote { get; set; }
        
        [JsonProperty("PaymentGroupType")]
        [PropertyIndex(Index = 6)]
        public int PaymentGroupType { get; set; }
        
        [JsonProperty("DebtMoney")]
        [PropertyIndex(Index = 7)]
        public int DebtMoney { get; set; }
        
        [JsonProperty("PaymentMethod")]
        [PropertyIndex(Index = 8)]
        public int PaymentMethod { get; set; }
        
        [JsonProperty("PaymentMethodName")]
        [PropertyIndex(Index = 9)]
        public string PaymentMethodName { get; set; }
        
        [JsonProperty("WeightName")]
        [PropertyIndex(Index = 10)]
        public string WeightName { get; set; }
        
        [JsonProperty("GoodsTypeName")]
        [PropertyIndex(Index = 11)]
        public string GoodsTypeName { get; set; }
        
        [JsonProperty("ApartmentNumber")]
        [PropertyIndex(Index = 12)]
        public string ApartmentNumber { get; set; }

        [JsonProperty("ServiceId")]
        [PropertyIndex(Index = 13)]
        public int ServiceId { get; set; }
        
        [JsonProperty("ServiceName")]
        [PropertyIndex(Index = 14)]
        public string ServiceName { get; set; }
        
        [JsonProperty("ServiceValue")]
        [PropertyIndex(Index = 15)]
        public int ServiceValue { get; set; }
        
        [JsonProperty("DebtMoneyFee")]
        [PropertyIndex(Index = 16)]
        public int DebtMoneyFee { get; set; }
        
        /// <summary>
        /// WeightValue is the only floating-point field in this block; every other amount is an
        /// int.
        /// </summary>
        [JsonProperty("WeightValue")]
        [PropertyIndex(Index = 17)]
        public double WeightValue { get; set; }
        
        [JsonProperty("OrderOption")]
        [PropertyIndex(Index = 18)]
        public string OrderOption { get; set; }
    }

    /// <summary>
    /// The JSON key is BookState while the property is Trips: code reads Trips, and the server must
    /// send BookState.
    /// </summary>
    public class InitMultiTripResponse
    {
        [JsonProperty("BookState")]
        public List<InitMultiTripBookStateItem> Trips { get; set; }
    }

    /// <summary>
    /// Each entry reports one trip by its string BookId, with two status enums and the Msg and
    /// OrderStatusText strings.
    /// </summary>
    public class InitMultiTripBookStateItem
    {
        [JsonProperty("BookId")]
        public string BookId { set; get; }
        
        [JsonProperty("Msg")]
        public string Msg { set; get; }
        
        [JsonProperty("OrderStatus")]
        public OrderStatus OrderStatus { set; get; }
        
        [JsonProperty("OrderCode")]
        public string OrderCode { get; set; }
        
        [JsonProperty("OrderStatusText")]
        public string OrderStatusText { get; set; }
        
        [JsonProperty("OrderGroupStatus")]
        public OrderGroupStatus OrderGroupStatus { get; set; }
    }
}
