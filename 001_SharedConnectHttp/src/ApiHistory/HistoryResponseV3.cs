/*
 * Describes the booking history payload that Newtonsoft.Json reads from a response.
 * HistoryResponseV3 wraps a list of HistoryParserOrder entries, and each entry may carry a nested
 * HistoryOrderTrip with goods details. The JsonProperty names set the wire format, not the C#
 * names, so a property can be renamed while its attribute stays the same. Fields missing from the
 * JSON keep their defaults: null for strings, lists and nested objects, zero for numbers and false
 * for flags.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Shared.Connect.Http.ApiHistory
{
    public class HistoryResponseV3
    {
        /// <summary>
        /// Left null, not empty, when the response has no Histories field, so callers must check it
        /// before iterating.
        /// </summary>
        [JsonProperty("Histories")]
        public List<HistoryParserOrder> Histories { get; set; }
    }

    public class HistoryParserOrder
    {
        [JsonProperty("BookCode")]
        public string BookCode { get; set; }

        [JsonProperty("CompanyId")]
        public int CompanyId { get; set; }

        [JsonProperty("CompanyName")]
        public string CompanyName { get; set; }

        [JsonProperty("CarTypeId")]
        public int CarTypeId { get; set; }

        [JsonProperty("CarTypeVi")]
        public string CarTypeVi { get; set; }

        [JsonProperty("CarTypeEn")]
        public string CarTypeEn { get; set; }

        /// <summary>
        /// Both timestamps are plain longs, and the code applies no unit or time zone to them, so
        /// any conversion is up to the caller.
        /// </summary>
        [JsonProperty("CreatedTime")]
        public long CreatedTime { get; set; }

        [JsonProperty("BookTime")]
        public long BookTime { get; set; }
        /// <summary>
        /// Both ends use the Address type from the Model namespace, and either one stays null when
        /// the JSON leaves it out.
        /// </summary>
        [JsonProperty("FromAddress")]
        public Model.Address FromAddress { get; set; }
        [JsonProperty("ToAddress")]
        public Model.Address ToAddress { get; set; }
        

        [JsonProperty("UserNote")]
        public string UserNote { get; set; }

        [JsonProperty("PromoCode")]
        public string PromoCode { get; set; }

        /// <summary>
        /// Stored as a byte, so only values from 0 to 255 fit.
        /// </summary>
        [JsonProperty("BookType")]
        public byte BookType { get; set; }

        /// <summary>
        /// Typed as HistoryStatus, while HistoryOrderTrip.OrderStatus below uses
        /// OrderTrip.OrderStatus, so the two statuses are read independently of each other.
        /// </summary>
        [JsonProperty("Status")]
        public HistoryStatus Status { get; set; }

        [JsonProperty("NameDrive")]
        public string NameDrive { get; set; }

        [JsonProperty("Plate")]
        public string Plate { get; set; }

        [JsonProperty("CarNo")]
        public string CarNo { get; set; }

        [JsonProperty("PhoneNumber")]
        public string PhoneNumber { get; set; }

        [JsonProperty("ImageLink")]
        public string ImageLink { get; set; }

        /// <summary>
        /// Fee and discount amounts are whole ints, and this class works out no total from them.
        /// </summary>
        [JsonProperty("TransportFee")]
        public int TransportFee { get; set; }

        [JsonProperty("WaitingFee")]
        public int WaitingFee { get; set; }

        [JsonProperty("AdditionFee")]
        public int AdditionFee { get; set; }

        [JsonProperty("Discount")]
        public int Discount { get; set; }

        [JsonProperty("TrackingLog")]
        public string TrackingLog { get; set; }

        [JsonProperty("HavingGuestKm")]
        public float HavingGuestKm { get; set; }

        [JsonProperty("TotalSecond")]
        public int TotalSecond { get; set; }

        [JsonProperty("IsShareBooking")]
        public bool IsShareBooking { get; set; }

        [JsonProperty("EInvoiceInfo")]
        public string EInvoiceInfo { get; set; }
        [JsonProperty("VehicleImage")]
        public string VehicleImage { get; set; }
        [JsonProperty("VehicleColor")]
        public string VehicleColor { get; set; }
        [JsonProperty("VehicleName")]
        public string VehicleName { get; set; }
        [JsonProperty("SeatNumber")]
        public int SeatNumber { get; set; }
        [JsonProperty("Rating")]
        public float Rating { get; set; }
        [JsonProperty("AvatarLink")]
        public string AvatarLink { get; set; }
        /// <summary>
        /// Separate from the Distance inside HistoryOrderTrip; each one binds to a key named
        /// Distance at its own level of the JSON.
        /// </summary>
        [JsonProperty("Distance")]
        public int Distance { get; set; }
        /// <summary>
        /// Null for any entry whose JSON has no HistoryOrderTrip object.
        /// </summary>
        [JsonProperty("HistoryOrderTrip")]
        public HistoryOrderTrip HistoryOrderTrip { get; set; }
    }


    /// <summary>
    /// Several properties bind to keys with other names: Price fills GoodsPrice, ToName fills
    /// RecvFullName, ToPhone fills RecvPhone and ServiceValue fills ServiceFee. Searching for a
    /// property name will not find its JSON key.
    /// </summary>
    public class HistoryOrderTrip
    {
        [JsonProperty("Price")]
        public int GoodsPrice { get; set; }
        [JsonProperty("ToName")]
        public string RecvFullName { get; set; }
        [JsonProperty("ToPhone")]
        public string RecvPhone { get; set; }
        [JsonProperty("GoodsTypeId")]
        public int GoodsTypeId { get; set; }
        [JsonProperty("WeightId")]
        public int WeightId { get; set; }
        [JsonProperty("GoodsNote")]
        public string GoodsNote { get; set; }
        [JsonProperty("GoodsMoney")]
        public int GoodsMoney { get; set; }
        [JsonProperty("DebtMoney")]
        public int DebtMoney { get; set; }
        [JsonProperty("PaymentMethod")]
        public int PaymentMethod { get; set; }
        [JsonProperty("PaymentMethodName")]
        public string PaymentMethodName { get; set; }
        [JsonProperty("WeightName")]
        public string WeightName { get; set; }
        [JsonProperty("GoodsTypeName")]
        public string GoodsTypeName { get; set; }
        [JsonProperty("ApartmentNumber")]
        public string ApartmentNumber { get; set; }
        [JsonProperty("ServiceId")]
        public int ServiceId { get; set; }
        [JsonProperty("ServiceName")]
        public string ServiceName { get; set; }
        [JsonProperty("ServiceValue")]
        public int ServiceFee { get; set; }
        [JsonProperty("DebtMoneyFee")]
        public int DebtMoneyFee { get; set; }
        /// <summary>
        /// Read into the OrderTrip.OrderStatus enum, whose codes have gaps, so the JSON number has
        /// to equal one of the listed codes to match a named member.
        /// </summary>
        [JsonProperty("OrderStatus")]
        public OrderTrip.OrderStatus OrderStatus { get; set; }
        [JsonProperty("ReturnGoodsFee")]
        public int ReturnGoodsFee { get; set; }
        [JsonProperty("ShippingMark")]
        public string ShippingMark { get; set; }
        [JsonProperty("Distance")]
        public int Distance { get; set; }
        /// <summary>
        /// A double, unlike the int WeightId, so fractional weights are kept.
        /// </summary>
        [JsonProperty("WeightValue")]
        public double WeightValue { get; set; }
    }
}
