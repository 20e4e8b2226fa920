using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Shared.Core.Widget;

namespace Shared.Business.Components.Home.Confirm
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PromotionPage : LfContentPage
    {
        /// <summary>The promo codes offered; the one tapped goes to selectPromotion (the applied one tapped again: "").</summary>
        public PromotionPage(System.Action<string> selectPromotion)
        {
            InitializeComponent();
            BindingContext = new Shared.Business.Components.Promotion.PromotionPageViewModel(selectPromotion);
        }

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
