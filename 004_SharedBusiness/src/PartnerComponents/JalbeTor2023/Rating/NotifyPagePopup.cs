using Shared.Business.PartnerComponents.GalteTix.Dashboard.Telegram;
using Shared.Core.Dialog;

namespace Shared.Business.PartnerComponents.JalbeTor2023.Rating
{
    /// <summary>The JalbeTor 2023 notify popup (the thank-you after a trip): the param's title and content, and OK.</summary>
    public class NotifyPagePopup : UnitDialog
    {
        public NotifyPagePopup(NotifyPageParam param)
        {
            SetTitleText(param.Title);
            SetMessage(param.Content);
        }
    }
}
