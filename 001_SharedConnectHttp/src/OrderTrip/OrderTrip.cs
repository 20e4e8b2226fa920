using System.Collections.Generic;
using Newtonsoft.Json;
using Shared.Core.Model;
using Shared.Core.Constant;
using Shared.Connect.Http.Core;
using Shared.Connect.SerializeByte;
using Shared.Connect.Constant;

namespace Shared.Connect.Http.OrderTrip
{
    /// <summary>
    /// This controller has no GetMethodName override, so the action name comes from the base class.
    /// </summary>
    public class GetMultiTripStatusController : HttpJsonAction<GetMultiTripStatusRequest, GetMultiTripStatusResponse>
	{
	}

    /// <summary>
    /// Each item in Trips carries only a BookId; status comes back per item in the response.
    /// </summary>
    public class GetMultiTripStatusRequest
	{
		/// <summary>
		/// Số điện thoại
		/// </summary>
        [JsonProperty(PropertyName = "Mobile")]
		public string Mobile { get; set; }

		/// <summary>
		/// Mật khẩu
		/// </summary>
        [JsonProperty(PropertyName = "Password")]
		public string Password { get; set; }

		/// <summary>
		/// Latitude của user
		/// </summary>
        [JsonProperty(PropertyName = "Lat")]
		public double Lat { get; set; }

		/// <summary>
		/// Longtitude của user
		/// </summary>
        [JsonProperty(PropertyName = "Lng")]
		public double Lng { get; set; }

        /// <summary>
        /// An empty or null Trips list leaves nothing to look up, so the response list follows the
        /// request list.
        /// </summary>
        [JsonProperty(PropertyName = "Trips")]
		public List<GetMultiTripRequestItem> Trips { get; set; }
	}

    public class GetMultiTripRequestItem
    {
        /// <summary>
        /// Mã Đặt xe của khách
        /// </summary>
        [JsonProperty(PropertyName = "BookId")]
        public string BookId { get; set; }
    }

    //------------- -------------------
    public class GetMultiTripStatusResponse
    {
        /// <summary>
        /// Danh sách chuyến lấy từ request Trips
        /// </summary>
        [JsonProperty(PropertyName = "Trips")]
        public List<GetMultiTripResponseItem> Trips { get; set; }

        /// <summary>
        /// Latitude của user
        /// </summary>
        [JsonProperty(PropertyName = "Lat")]
        public double Lat { get; set; }

        /// <summary>
        /// Longtitude của user
        /// </summary>
        [JsonProperty(PropertyName = "Lng")]
        public double Lng { get; set; }
    }

    /// <summary>
    /// The JSON field is "OrderState" while the property is named OrderStatus; keep the attribute
    /// if the property is renamed.
    /// </summary>
    public class GetMultiTripResponseItem
    {
        /// <summary>
        /// Mã Đặt xe của khách
        /// </summary>
        [JsonProperty(PropertyName = "BookId")]
        public string BookId { get; set; }

        /// <summary>
        /// Trạng thái chuyến xe
        /// </summary>
        [JsonProperty(PropertyName = "OrderState")]
        public OrderStatus OrderStatus { get; set; }

        /// <summary>
        /// Mô tả trạng thái chuyến xe
        /// </summary>
        [JsonProperty(PropertyName = "OrderStatusText")]
        public string OrderStatusText { get; set; }

        /// <summary>
        /// Status for collor
        /// </summary>
        [JsonProperty(PropertyName = "OrderGroupStatus")]
        public OrderGroupStatus OrderGroupStatus { get; set; }

        /// <summary>
        /// Thông tin tài xế
        /// </summary>
        [JsonProperty(PropertyName = "DriverInfo")]
        public GetMultiTripResponseItemDriverInfo DriverInfo { get; set; }

        /// <summary>
        /// Thông tin xe
        /// </summary>
        [JsonProperty(PropertyName = "VehicleInfo")]
        public GetMultiTripResponseItemVehicleInfo VehicleInfo { get; set; }

        /// <summary>
        /// Latitude của user
        /// </summary>
        [JsonProperty(PropertyName = "Lat")]
        public float Lat { get; set; }

        /// <summary>
        /// Longtitude của user
        /// </summary>
        [JsonProperty(PropertyName = "Lng")]
        public float Lng { get; set; }
    }

    /// <summary>
    /// All driver fields are optional text; Rating is a float.
    /// </summary>
    public class GetMultiTripResponseItemDriverInfo
    {
        /// <summary>
        /// Tên tòa điều khiển
        /// </summary>
        [JsonProperty(PropertyName = "DriverName")]
        public string DriverName { get; set; }

        /// <summary>
        /// Số điện thoại tài xế
        /// </summary>
        [JsonProperty(PropertyName = "DriverMobile")]
        public string DriverMobile { get; set; }

        /// <summary>
        /// Rating tài xế
        /// </summary>
        [JsonProperty(PropertyName = "Rating")]
        public float Rating { get; set; }

        /// <summary>
        /// Mã số tài xế
        /// </summary>
        [JsonProperty(PropertyName = "DriverCode")]
        public string DriverCode { get; set; }

        /// <summary>
        /// Link ảnh tài xế
        /// </summary>
        [JsonProperty(PropertyName = "ImageLink")]
        public string ImageLink { get; set; }
    }

    /// <summary>
    /// VehicleInfo stays null until a vehicle is assigned, so callers must check it for null.
    /// </summary>
    public class GetMultiTripResponseItemVehicleInfo
    {
        /// <summary>
        /// Biển số xe
        /// </summary>
        [JsonProperty(PropertyName = "VehiclePlate")]
        public string VehiclePlate { get; set; }

        /// <summary>
        /// Private code của xe
        /// </summary>
        [JsonProperty(PropertyName = "PrivateCode")]
        public string PrivateCode { get; set; }

        /// <summary>
        /// Link ảnh xe
        /// </summary>
        [JsonProperty(PropertyName = "ImageLink")]
        public string ImageLink { get; set; }

        /// <summary>
        /// Loại xe ( C(c1,c2,c3) hoặc thường theo mã SCartype )
        /// </summary>
        [JsonProperty(PropertyName = "SCarType")]
        public int SCarType { get; set; }

        /// <summary>
        /// Loại xe (đơn vị lbl=190, ...
        /// </summary>
        [JsonProperty(PropertyName = "VehicleType")]
        public string VehicleType { get; set; }

        /// <summary>
        /// Tên loại xe
        /// </summary>
        [JsonProperty(PropertyName = "VehicleName")]
        public string VehicleTypeName { get; set; }

        /// <summary>
        /// Màu xe
        /// </summary>
        [JsonProperty(PropertyName = "Color")]
        public string Color { get; set; }

        /// <summary>
        /// Số ghế
        /// </summary>
        [JsonProperty(PropertyName = "Seat")]
        public byte Seat { get; set; }
    }

}
