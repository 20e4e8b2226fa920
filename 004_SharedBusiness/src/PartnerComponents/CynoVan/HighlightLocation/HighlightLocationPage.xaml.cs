/*
 * Builds the page from its compiled XAML and hands the caller's parameters to the view model
 * serving as its binding context.
 */
using Shared.Core.Extender;
using Shared.Core.Widget;
using Xamarin.Forms.Xaml;

namespace Shared.Business.PartnerComponents.CynoVan.HighlightLocation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class HighlightLocationPage : LfContentPage
    {
        public HighlightLocationPage(HighlightLocationPageParams param)
        {
            InitializeComponent();
            // Runs after InitializeComponent, so the binding context it casts is already in place.
            BindingContext.CastObject<HighlightLocationPageViewModel>().Param = param;
        }
    }
}
