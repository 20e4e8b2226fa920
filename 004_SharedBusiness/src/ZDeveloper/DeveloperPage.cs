using Xamarin.Forms;

namespace Shared.Business.ZDeveloper
{
    /// <summary>
    /// The developer screen (the root of DeveloperNavigationPage), in its plainest form.
    /// </summary>
    public class DeveloperPage : ContentPage
    {
        public DeveloperPage(object param)
        {
            Title = "Developer";
        }
    }
}
