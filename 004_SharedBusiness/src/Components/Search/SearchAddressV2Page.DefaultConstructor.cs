/*
 * Gives the search-address page a parameterless constructor that just builds its XAML-declared
 * layout.
 */
namespace Shared.Business.Components.Search
{
    using Rg.Plugins.Popup.Extensions;
    using Rg.Plugins.Popup.Pages;

    using Shared.Business.Resources;
    using Shared.Core.Widget;

    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    public partial class SearchAddressV2Page : LfContentPage
    {
        public SearchAddressV2Page()
        {
            // Named XAML elements stay null until this call creates them.
            InitializeComponent();
        }
    }
}
