/*
 * Page code-behind that hands its parameters, map and search entry to its view model and lets the
 * view model handle the back button.
 */
using Shared.Core.Extender;
using Shared.Core.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Business.PartnerComponents.CynoVan.HighlightLocation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddFavouriteLocationModal : LfContentPage
    {
        public AddFavouriteLocationModal(AddFavouriteLocationParams param)
        {
            InitializeComponent();
            // Runs after InitializeComponent, which creates XMap and SearchTextEntry.
            BindingContext.CastObject<AddFavouriteLocationModalViewModel>().UpdateParam(param,XMap,SearchTextEntry);
            
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true stops the default back navigation.
            return BindingContext.CastObject<AddFavouriteLocationModalViewModel>().BackButtonPressed();
        }
    }
}
