using Shared.Core.Widget;
using Xamarin.Forms;

namespace Shared.Business.Form
{
    /// <summary>What a web page is shown with: the header, its title (and icon), and the address.</summary>
    public class WebViewPageParams
    {
        public string Title { get; set; }
        public string Header { get; set; }
        public bool IsVisibleTitle { get; set; }
        public bool VisibleImage { get; set; }
        public string ImageSource { get; set; }
        public Color TintColor { get; set; }
        public string WebUrl { get; set; }
    }

    /// <summary>A web page in the app: the header as the page's title, the topic's title and icon over the page.</summary>
    public class WebViewPage : LfContentPage
    {
        public WebViewPage(WebViewPageParams param)
        {
            Param = param;
            Title = param.Header;
            Content = new StackLayout
            {
                Children =
                {
                    new JImage { Source = param.ImageSource, TintColor = param.TintColor, IsVisible = param.VisibleImage, HeightRequest = 32 },
                    new Label { Text = param.Title, FontAttributes = FontAttributes.Bold, IsVisible = param.IsVisibleTitle, Padding = 10 },
                    new WebView { Source = param.WebUrl, VerticalOptions = LayoutOptions.FillAndExpand }
                }
            };
        }

        public WebViewPageParams Param { get; }
    }
}
