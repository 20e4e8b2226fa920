/*
 * Sends status changes for several trips in one request and reads back the updated trips. The
 * controller adds nothing, so the default GetMethodName turns UpdateMultiTripStatusController into
 * the route api/UpdateMultiTripStatus.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;
using Shared.Connect.Http.Core;

namespace Shared.Connect.Http.OrderTrip
{
    public class UpdateMultiTripStatusController : HttpJsonAction<UpdateMultiTripStatusRequest, UpdateMultiTripStatusResponse>
    {
        
    }
    
    public class UpdateMultiTripStatusRequest
    {
        [JsonProperty("Mobile")]
        public string Mobile { get; set; }
        
        [JsonProperty("Password")]
        public string Password { get; set; }
        
        [JsonProperty("Trips")] 
        public List<UpdateMultiTripStatusItem> Trips { get; set; }
    }
    
    public class UpdateMultiTripStatusItem
    {
        [JsonProperty("BookId")]
        public string BookId { get; set; }
        
        [JsonProperty("OrderState")]
        public OrderStatus OrderState { get; set; }
        
        [JsonProperty("Comment")]
        public string Comment { get; set; }
    }
    
    public class UpdateMultiTripStatusResponse
    {
        [JsonProperty("Trips")]
        public List<UpdatedOrderTripsByMobileItem> Trips { get; set; }
    }
    
    public class UpdatedOrderTripsByMobileItem
    {
        /// <summary>
        /// BookId is a Guid here but a string in UpdateMultiTripStatusItem. The server must
        /// therefore return a GUID-formatted value, or Newtonsoft cannot deserialize the response.
        /// </summary>
        [JsonProperty("BookId")]
        public System.Guid BookId { get; set; }

        [JsonProperty("OrderState")]
        public OrderStatus OrderState { get; set; }

        [JsonProperty("Comment")]
        public string Comment { get; set; }
    }
}
