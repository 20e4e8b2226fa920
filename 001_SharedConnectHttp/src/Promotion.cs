using System.Collections.Generic;
using Newtonsoft.Json;
using Shared.Connect.Constant;

namespace Shared.Connect.Http
{
    /// <summary>The promo codes the customer may use with the company (by phone and password).</summary>
    public class GetPromotionV4Controller : Core.HttpJsonAction<GetPromotionRequest, List<PromotionCodeV4>>
    {
    }

    public class GetPromotionRequest
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public int CompanyId { get; set; }
    }

    /// <summary>
    /// A promo code offered: its name, discount (Money: VND or percent, up to MaxMoney), end
    /// (TimeEnd, ms, against the server's clock; 0 = none) and uses (TimeUsed of TimeLimited).
    /// JsonCode holds the code itself as JSON ({Code, PromoteType, Banner}).
    /// </summary>
    public class PromotionCodeV4
    {
        public string Name { get; set; }
        public string JsonCode { get; set; }
        public int Money { get; set; }
        public long TimeEnd { get; set; }
        public bool IsUsed { get; set; }
        public int TimeLimited { get; set; }
        public string PromoteForCompanyIds { get; set; }
        public int TimeUsed { get; set; }
        public string Image { get; set; }
        public bool Highlight { get; set; }
        public string LinkWebView { get; set; }
        public bool IsDisplay { get; set; }
        public int MaxMoney { get; set; }

        public PromotionCode ConvertJsonCode() =>
            (string.IsNullOrWhiteSpace(JsonCode) ? null : JsonConvert.DeserializeObject<PromotionCode>(JsonCode)) ?? new PromotionCode();
    }

    public class PromotionCode
    {
        public string Code { get; set; }
        public PromoteType PromoteType { get; set; }
        public string Banner { get; set; }
    }
}
