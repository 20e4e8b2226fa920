using Shared.Business.PartnerComponents.GalteTix.Dashboard.Telegram;
using Shared.Core.Widget;
using Xamarin.Forms;

namespace Shared.Business.PartnerComponents.JalbeTor2023.Rating
{
    /// <summary>
    /// The plainest form of the JalbeTor 2023 notify popup (the thank-you after a trip): a popup
    /// with the param's title and content.
    /// </summary>
    public class NotifyPagePopup : LfPopupPage
    {
        public NotifyPagePopup(NotifyPageParam param)
        {
            Title = param.Title;
            Content = new StackLayout
            {
                Children =
                {
                    new Label { Text = param.Title, FontAttributes = FontAttributes.Bold },
                    new Label { Text = param.Content }
                }
            };
        }
    }
}
