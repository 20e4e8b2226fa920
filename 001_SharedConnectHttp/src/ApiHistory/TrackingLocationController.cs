/*
 * Defines the TrackingLocation call on top of the HttpJsonAction base. The request carries the
 * phone number, password, book code, plate and shipping mark. The response returns a latitude, a
 * longitude and an OrderTrip.OrderStatus.
 */
using Shared.Connect.Http.Core;
using Newtonsoft.Json;


namespace Shared.Connect.Http.ApiHistory
{
    public class TrackingLocationController : HttpJsonAction<TrackingLocationRequest, TrackingLocationResponse>
    {
        /// <summary>
        /// This override is the only member the class adds, so changing the string changes the name
        /// handed to the HttpJsonAction base.
        /// </summary>
        protected override string GetMethodName()
        {
            return "TrackingLocation";
        }
    }

    public class TrackingLocationRequest
    {
        [JsonProperty("PhoneNumber")]
        public string PhoneNumber { get; set; }
        [JsonProperty("Password")]
        public string Password { get; set; }

        [JsonProperty("BookCode")]
        public string BookCode { get; set; }
        [JsonProperty("Plate")]
        public string Plate { get; set; }
        [JsonProperty("ShippingMark")]
        public string ShippingMark { get; set; }

    }

    public class TrackingLocationResponse
    {
        [JsonProperty("Lat")]
        public float Lat { get; set; }
        [JsonProperty("Lng")]
        public float Lng { get; set; }
        [JsonProperty("OrderStatus")]
        public OrderTrip.OrderStatus OrderStatus { get; set; }
    }
}
