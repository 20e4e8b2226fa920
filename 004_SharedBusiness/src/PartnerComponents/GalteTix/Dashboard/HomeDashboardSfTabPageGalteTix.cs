using Xamarin.Forms;

namespace Shared.Business.PartnerComponents.GalteTix.Dashboard
{
    /// <summary>The plainest form of the GalteTix home dashboard (tab page): a page with its title.</summary>
    public class HomeDashboardSfTabPageGalteTix : ContentPage
    {
        public HomeDashboardSfTabPageGalteTix()
        {
            Title = "Home";
        }
    }
}
