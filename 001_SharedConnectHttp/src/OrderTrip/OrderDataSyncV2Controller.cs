/*
 * Fetches the order settings for one company. The request sends CompanyId to api/OrderDataSyncV2.
 * The response lists weight bands, payment types and goods types, plus a single MoneyTempFee
 * amount. The controller only fixes the method name; sending and error handling come from
 * HttpJsonAction.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Shared.Connect.Http.Core;

namespace Shared.Connect.Http.OrderTrip
{
    public class OrderDataSyncV2Controller : HttpJsonAction<OrderDataSyncRequestV2, OrderDataSyncResponseV2> 
    {
        /// <summary>
        /// Gives the same name the default GetMethodName would derive from the class name; editing
        /// it changes the route.
        /// </summary>
        private const string Method = "OrderDataSyncV2"; 
        protected override string GetMethodName() => Method;
    }
    
    public class OrderDataSyncRequestV2
    {
        [JsonProperty("CompanyId")]
        public int CompanyId { get; set; }
    }
    
    public class OrderDataSyncResponseV2
    {
        [JsonProperty("WeightTypes")]
        public List<ShipWeightConfigItemV2> WeightTypes { get; set; }
        
        [JsonProperty("PaymentTypes")]
        public List<ShipPaymentTypeItemV2> PaymentTypes { get; set; }
        
        [JsonProperty("GoodsTypes")]
        public List<ShipGoodsTypeItemV2> GoodsTypes { get; set; }
        
        /// <summary>
        /// One int for the whole response, not a per-item value.
        /// </summary>
        [JsonProperty("MoneyTempFee")]
        public int MoneyTempFee { get; set; }
    }
    
    /// <summary>
    /// Each band has float MinWeight and MaxWeight bounds, a display Weight string, an int
    /// Surcharge and a WeightFeeType enum.
    /// </summary>
    public class ShipWeightConfigItemV2
    {
        [JsonProperty("Id")]
        public int Id { get; set; }
        
        [JsonProperty("MinWeight")]
        public float MinWeight { get; set; }
        
        [JsonProperty("MaxWeight")]
        public float MaxWeight { get; set; }
        
        [JsonProperty("Weight")]
        public string Weight { get; set; }
        
        [JsonProperty("Surcharge")]
        public int Surcharge { get; set; }
        
        [JsonProperty("Description")]
        public string Description { get; set; }
        
        [JsonProperty("WeightFeeType")]
        public WeightFeeType WeightFeeType { get; set; }
    }
    
    public class ShipPaymentTypeItemV2
    {
        [JsonProperty("Id")]
        public int Id { get; set; }
        
        [JsonProperty("PaymentType")]
        public string PaymentType { get; set; }
        
        [JsonProperty("Description")]
        public string Description { get; set; }
        
        /// <summary>
        /// GroupType is read into PaymentGroupTypeEnum, not kept as the raw JSON value.
        /// </summary>
        [JsonProperty("GroupType")]
        public PaymentGroupTypeEnum GroupType { get; set; }
    }
    
    public class ShipGoodsTypeItemV2
    {
        [JsonProperty("Id")]
        public int Id { get; set; }
        
        [JsonProperty("GoodsType")]
        public string GoodsType { get; set; }
        
        [JsonProperty("Surcharge")]
        public int Surcharge { get; set; }
        
        [JsonProperty("Description")]
        public string Description { get; set; }
    }
}
