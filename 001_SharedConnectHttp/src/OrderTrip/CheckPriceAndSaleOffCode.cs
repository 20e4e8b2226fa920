using Shared.Connect.Http.Core;
using Shared.Connect.Constant;
using System.Collections.Generic;
using Newtonsoft.Json;
using Shared.Core.Model;
using Shared.Connect.SerializeByte;
using Shared.Connect.Model;

namespace Shared.Connect.Http.OrderTrip
{
    /// <summary>
    /// Shared response shape for the price checks; T is the per-vehicle price type, and each API
    /// version binds its own.
    /// </summary>
    public class CheckPriceAndSaleOffCodeResponse<T> 
	{
        [JsonProperty(PropertyName = "SaleCodeStatus")]
        public PromotionStatus SaleCodeStatus { get; set; }

        [JsonProperty(PropertyName = "SaleOffValue")]
        public string SaleOffValue { get; set; }

        /// <summary>
        /// SaleOffValue is display text, while ValueSaleOffCode is the numeric discount.
        /// </summary>
        [JsonProperty(PropertyName = "ValueSaleOffCode")]
        public int ValueSaleOffCode { get; set; }

        /// <summary>
        /// PromoteCompanyIds arrives as one string, not a list, so the caller must split it.
        /// </summary>
        [JsonProperty(PropertyName = "PromoteCompanyIds")]
        public string PromoteCompanyIds { get; set; }

        [JsonProperty(PropertyName = "Message")]
        public string Message { get; set; }

        [JsonProperty(PropertyName = "Distance")]
        public  int Distance { get; set; }

        [JsonProperty(PropertyName = "Duration")]
        public int Duration { get; set; }

        [JsonProperty(PropertyName="Polyline")]
        public string Polyline { get; set; }

        [JsonProperty(PropertyName = "Price")]
        public  int Price { get; set; }

        [JsonProperty(PropertyName = "MaxPrice")]
        public  int MaxPrice { get; set; }

        /// <summary>
        /// The JSON name is "Prices", not the property name ChildPrices; rename only the C# side.
        /// </summary>
        [JsonProperty(PropertyName = "Prices")]
        public  List<T> ChildPrices { get; set; }

        [JsonProperty(PropertyName = "SummaryTypePrice")]
        public byte SummaryTypePrice { get; set; }

        [JsonProperty(PropertyName = "IsOverDistance")]
        public bool IsOverDistance { get; set; }

        [JsonProperty(PropertyName = "OtherPolyline")]
        public string OtherPolyline { get; set; }

        [JsonProperty(PropertyName ="TimeFee")]
        public int TimeFee { get; set; }

        [JsonProperty(PropertyName = "DebtFee")]
        public int DebtFee { get; set; }

        [JsonProperty(PropertyName = "WeightFee")]
        public int WeightFee { get; set; }
    }

    /// <summary>
    /// GetMethodName is protected here, unlike the public overrides on the HttpAction controllers.
    /// </summary>
    public class CheckPriceAndSaleOffCodeV4Controller : HttpJsonAction<CheckPriceAndSaleOffCodeRequestV4, CheckPriceAndSaleOffCodeResponseV4>
    {
        protected override string GetMethodName()
        {
            return "CheckPriceAndSaleOffCodeV4";
        }
    }
    
    /// <summary>
    /// The numeric CarTypeId and RouterId codes listed below are values the server expects, not
    /// enums, so nothing checks them locally.
    /// </summary>
    public class CheckPriceAndSaleOffCodeRequestV4
    {
		[JsonProperty(PropertyName = "CompanyId")]
		public int CompanyId { get; set; }

		/// <summary>
		/// có thể để trống -> xem như lấy giá hiện tại
		/// </summary>
		[JsonProperty(PropertyName = "SaleCode")]
        public string SaleCode { get; set; }

		/// <summary>
		/// Bắt buộc có
		/// </summary>
		[JsonProperty(PropertyName = "UserName")]
        public string UserName { get; set; }

		/// <summary>
		/// Bắt buộc có
		/// </summary>
		[JsonProperty(PropertyName = "Password")]
		public string Password { get; set; }

        /// <summary>
		/// Bắt buộc có
		/// <para>Xe 1 chỗ: 22</para>
        /// <para>Xe 4 chỗ: 23</para>
        /// <para>Xe 7 chỗ: 24</para>
        /// <para>Moto: 25</para>
		/// </summary>
		[JsonProperty(PropertyName = "CarTypeId")]
        public int CarTypeId { get; set; }

		/// <summary>
		/// Bắt buộc có
		/// <para>Điểm đi: 4</para>
		/// <para>Điểm đến: 5</para>
        /// Điểm dừng: 10
		/// </summary>
		[JsonProperty(PropertyName = "RouterId")]
        public int RouterId { get; set; }

        /// <summary>
        /// Điểm đi
        /// </summary>
		[JsonProperty(PropertyName = "FromCoordinate")]
		public LatLng FromCoordinate { get; set; }

        /// <summary>
        /// Điểm đến
        /// </summary>
		[JsonProperty(PropertyName = "ToCoordinate")]
		public LatLng ToCoordinate { get; set; }

        /// <summary>
        /// Tính từ vị trí đang đứng cho tới điểm đi. Tức là đi một đoạn DistanceBefore, sau đó mới xuống marker điểm đi
        /// </summary>
		[JsonProperty(PropertyName = "DistanceBefore")]
		public int DistanceBefore { get; set; }

		/// <summary>
		/// HighlightAddressId has no documented meaning here; it defaults to 0 when unset.
		/// </summary>
		[JsonProperty(PropertyName = "HighlightAddressId")]
		public int HighlightAddressId { get; set; }

        /// <summary>
        /// Bắt buộc có - theo yêu cầu từ lập trình viên của server
        /// </summary>
		[JsonProperty(PropertyName = "PromoteUseType")]
		public  PromotionActionType PromoteUseType { get; set; }

        /// <summary>
        /// Điểm đến tham chiếu (Dùng cho điểm đến tham chiếu tại bệnh viện)
        /// </summary>
        [JsonProperty(PropertyName = "OtherCoordinate")]
        public LatLng OtherCoordinate { get; set; }

        /// <summary>
        /// Dùng cho Dịch vụ ôm hàng. Điểm id trả về = 0 nếu xử dụng C#
        /// Id mặt hàng, bắt đầu một giá trị mặc định bắt đầu từ 0
        /// </summary>
        [JsonProperty(PropertyName = "GoodsId")]
        public int GoodsId { get; set; }

        /// <summary>
        /// Dùng cho Dịch vụ ôm hàng
        /// Id trọng lượng, bắt đầu một giá trị mặc định bắt đầu từ 0
        /// </summary>
        [JsonProperty(PropertyName = "WeightId")]
        public int WeightId { get; set; }

        /// <summary>
        /// Dùng cho dịch vụ taxi nợ. Mặt định điểm đi truyền 0
        /// Nhập số tiền cần thu hộ tại Điểm đến 
        /// </summary>
        [JsonProperty(PropertyName = "DebtMoney")]
        public double DebtMoney { get; set; }

        /// <summary>
        /// Dùng cho dịch vụ ôm hàng. Mặt định điểm đi truyền 0
        /// Nhập trọng lượng cần chuyển.
        /// </summary>
        [JsonProperty(PropertyName = "Weight")]
        public double Weight { get; set; }

		/// <summary>
		/// ServiceIds left null is sent as JSON null, not as an empty list, under Newtonsoft's
		/// default settings.
		/// </summary>
		[JsonProperty(PropertyName = "ServiceIds")]
		public List<int> ServiceIds { get; set; }
    }

    /// <summary>
    /// V4 differs from the generic shape only in binding VehicleWithPriceV2 as the per-vehicle
    /// price.
    /// </summary>
    public class CheckPriceAndSaleOffCodeResponseV4 : CheckPriceAndSaleOffCodeResponse<VehicleWithPriceV2>
    {

    }

    /// <summary>
    /// APi v5
    /// 
    /// input giống fix giá v4
    /// output trả về khác 1 chút
    /// </summary>
    public class CheckPriceAndSaleOffCodeV5Controller : HttpJsonAction<CheckPriceAndSaleOffCodeRequestV5, CheckPriceAndSaleOffCodeResponseV5>
    {
    }

    /// <summary>
    /// The V5 request adds nothing to V4, so both send the same JSON body.
    /// </summary>
    public class CheckPriceAndSaleOffCodeRequestV5 : CheckPriceAndSaleOffCodeRequestV4
    {

    }

    /// <summary>
    /// V5 binds VehicleWithPriceV3, which adds driver prices, surcharge values and display hints.
    /// </summary>
    public class CheckPriceAndSaleOffCodeResponseV5 : CheckPriceAndSaleOffCodeResponse<VehicleWithPriceV3>
    {

    }

    /// <summary>
    /// The customer app shows Price and MaxPrice, and the partner app shows DriverPrice and
    /// DriverMaxPrice. For example, Price 100000 with MoneySale 10000 and PercentSale 5 gives a
    /// ValueSale of about 15000.
    /// </summary>
    public class VehicleWithPriceV3
    {
        /// <summary>
        /// Điểm để lấy hình: Xe 2 chỗ: Car Type = 22
        /// Xe 4 chỗ: CarType = 23
        /// Xe 7 chỗ: CarType = 24
        /// Xe máy: CarType = 25
        /// </summary>
        [JsonProperty(PropertyName = "CarType")]
        [PropertyIndex(Index = 0)]
        public int CarType { get; set; }

        /// <summary>
        /// Dành cho Customer APP
        /// </summary>
        [JsonProperty(PropertyName = "Price")]
        [PropertyIndex(Index = 1)]
        public int Price { get; set; }

        /// <summary>
        /// Dành cho Customer APP
        /// </summary>
        [JsonProperty(PropertyName = "MaxPrice")]
        [PropertyIndex(Index = 2)]
        public int MaxPrice { get; set; }

        /// <summary>
        /// Dành cho Partner APP.
        /// </summary>
        [JsonProperty(PropertyName = "DriverPrice")]
        [PropertyIndex(Index = 3)]
        public int DriverPrice { get; set; }

        /// <summary>
        /// Dành cho Partner APP.
        /// </summary>
        [JsonProperty(PropertyName = "DriverMaxPrice")]
        [PropertyIndex(Index = 4)]
        public int DriverMaxPrice { get; set; }

        /// <summary>
        /// Số tiền đi giảm giá đi. 
        /// </summary>
        [JsonProperty(PropertyName = "MoneySale")]
        [PropertyIndex(Index = 5)]
        public int MoneySale { get; set; }

        /// <summary>
        /// % giảm giá đi
        /// </summary>
        [JsonProperty(PropertyName = "PercentSale")]
        [PropertyIndex(Index = 6)]
        public int PercentSale { get; set; }

        /// <summary>
        /// số tiền giảm giá cho tài xế. Thường bằng với tổng MoneySale + PercentSale
        /// </summary>
        [JsonProperty(PropertyName = "ValueSale")]
        [PropertyIndex(Index = 7)]
        public int ValueSale { get; set; }

        /// <summary>
        /// Hiển thị UI thông điệp này phía trên giá giảm 
        /// ⇒ Tại sao là mã giảm phía server trả về một thông điệp chứ không phải format lại SaleOffValue.
        /// ⇒ Trong cấu trúc server sau này, có 3-4 loại giảm giá khác nhau, vì vậy server cũng khó đưa ra 1 message format hoàn chỉnh (nếu có 2 loại giảm giá thì format thế nào trong khi trong message chỉ giới hạn 20 ký tự?)
        /// </summary>
        [JsonProperty(PropertyName = "SuggestSaleCode")]
        [PropertyIndex(Index = 8)]
        public string SuggestSaleCode { get; set; }

        /// <summary>
        /// Số %  ăn thêm được nếu xe C(c1,c2,c3) tính phụ thu đi. Thường bằng với tổng ValueAddition + MoneyAddition và sẽ hiển thị lên nút Tăng giá
        /// </summary>
        [JsonProperty(PropertyName = "PercentAddition")]
        [PropertyIndex(Index = 9)]
        public int PercentAddition { get; set; }

        /// <summary>
        /// Số tiền ăn thêm được nếu xe C(c1,c2,c3) tính phụ thu đi
        /// </summary>
        [JsonProperty(PropertyName = "ValueAddition")]
        [PropertyIndex(Index = 10)]
        public int ValueAddition { get; set; }

        /// <summary>
        /// Hình thức hiển thị 1: value sale dạng % hay tiền
        /// 0: none value promote
        /// 1: money format
        /// 2: Percent format
        /// 3: other format - advanced
        /// </summary>
        [JsonProperty(PropertyName = "PromoteFormat")]
        [PropertyIndex(Index = 11)]
        public PromoteType PromoteFormat { get; set; }

        /// <summary>
        /// Hiển thị loại xe trong tiền trình tăng giá
        /// 0: XE THƯỜNG, XE C
        /// 1: CHỈ XE THƯỜNG
        /// 2: CHỈ XE C
        /// </summary>
        [JsonProperty(PropertyName = "PriceType")]
        [PropertyIndex(Index = 12)]
        public byte PriceType { get; set; }

        /// <summary>
        /// Hiển thị thông điệp nâng cao TÊN HIỂN THỊ + CARTYPE
        /// </summary>
        [JsonProperty(PropertyName = "Description")]
        [PropertyIndex(Index = 13)]
        public string Description { get; set; }

        /// <summary>
        /// Live fee
        /// </summary>
        [JsonProperty(PropertyName = "DebtFee")]
        [PropertyIndex(Index = 14)]
        public int DebtFee { get; set; }

        /// <summary>
        /// IncreaseStatus is a plain int with no mapping here; the server defines its values.
        /// </summary>
        [JsonProperty(PropertyName = "IncreaseStatus")]
        [PropertyIndex(Index = 15)]
        public int IncreaseStatus { get; set; }
    }
}
