/*
 * Address-search page that hands its parameters to its view model when constructed and, once the
 * view is created, focuses the address entry with the cursor at the end of the trimmed search
 * text.
 */
using Shared.Core.Extender;
using Shared.Core.Widget;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Business.Components.Search
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SearchAddressV2Page : LfContentPage
    {
        private readonly SearchAddressPageParams _param;

        public SearchAddressV2Page(SearchAddressPageParams param)
        {
            InitializeComponent();
            _param = param;
            ViewModel.CastObject<SearchAddressViewModelV2>().UpdateParam(param);
        }

        #region LifeCycle

        public override void OnCreateView()
        {
            base.OnCreateView();
            EtAddress.Focus();
            // A null param or blank text leaves the cursor where focusing put it.
            var text = _param?.SearchText;
            if (!string.IsNullOrWhiteSpace(text))
            {
                // For example, "main st  " trims to length 7, so the cursor sits after "main st",
                // before the trailing spaces.
                EtAddress.CursorPosition = text.Trim().Length;
            }
        }
        #endregion
    }
}
