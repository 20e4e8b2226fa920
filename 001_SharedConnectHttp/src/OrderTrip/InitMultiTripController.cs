using Shared.Connect.Http.Core;
using Shared.Core.Model;
using Shared.Connect.Model;
using System.Collections.Generic;
using Newtonsoft.Json;
using Shared.Connect.SerializeByte;

namespace Shared.Connect.Http.OrderTrip
{
    /// <summary>
    /// This controller has no GetMethodName override, so the base class supplies the action name.
    /// </summary>
    public class InitMultiTripController : HttpJsonAction<InitMultiTripRequest, InitMultiTripResponse>
    {
    }

    /// <summary>
    /// Credentials travel with every booking request; each entry in Trips becomes one booking.
    /// </summary>
    public class InitMultiTripRequest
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
        /// Danh sách chuyến
        /// </summary>
        [JsonProperty(PropertyName = "Trips")]
        public List<InitMultiTripItem> Trips { get; set; }

        /// <summary>
        /// Danh sách biển số xe mà user muốn tài xế phải chọn (user được lựa chọn trả về từ api GetVehicle)
        /// </summary>
        [JsonProperty(PropertyName = "Plates")]
        public List<string> VehiclePlates { get; set; }
    }
}
