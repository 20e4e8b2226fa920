using Syncfusion.SfListView.XForms;
using Xamarin.CommunityToolkit.Behaviors;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Shared.Core.Widget;
using Shared.Data.Manager;
using Shared.Business.Components.Home.Biometric;

namespace Shared.Business.Components.Home.Confirm
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PromotionPage : LfContentPage
    {
        /// <summary>
        /// Builds the page from its markup at run time, so controls declared there exist only after
        /// this method has run.
        /// </summary>
        private void __InitComponentRuntime()
        {
            // Loads the markup tied to PromotionPage.
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof (PromotionPage));
        }
    }
}
