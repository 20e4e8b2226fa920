/*
 * Shows an address search page built around a map control; both constructors hand the search
 * parameters and the map to a view model, the protected one using a supplied modal view model
 * instead of the existing binding context.
 */
using Shared.Business.Components.Home.Main.Maps;
using Shared.Core;
using Shared.Core.Extender;
using Shared.Core.Widget;
using Xamarin.Forms.Xaml;

namespace Shared.Business.Components.Search.OnMap
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchAddressOnMapPage : LfContentPage
    {
        public SearchAddressOnMapPage(SearchAddressPageParams param)
        {
            InitializeComponent();
            // This runs after InitializeComponent so that XMap exists; the view model is taken
            // from the binding context the page already has.
            this.BindingContext.CastObject<SearchAddressOnMapViewModel>().UpdateParam(param,XMap);
        }

        /// <summary>The same page over the modal's view model.</summary>
        protected SearchAddressOnMapPage(SearchAddressOnMapModalViewModel viewModel, SearchAddressPageParams param)
        {
            InitializeComponent();
            // The view model gets the parameters and map before it becomes the binding context.
            viewModel.UpdateParam(param, XMap);
            // This replaces any binding context set earlier.
            BindingContext = viewModel;
        }
    }
}
