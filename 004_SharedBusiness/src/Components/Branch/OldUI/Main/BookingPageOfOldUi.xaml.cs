using Shared.Business.Components.Home.Main;
using Shared.Core.Extender;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Business.Components.Branch.OldUI.Main
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BookingPageOfOldUi
    {
        public BookingPageOfOldUi()
        {
            InitializeComponent();

            // Must follow InitializeComponent, which creates both the XAML-declared view model and
            // XMapView; earlier both are unset.
            BindingContext.CastObject<BookingPageViewModel>().UpdateMapInfo(XMapView);
        }

        /// <summary>The back key goes where the header's back icon goes; when nothing takes it, Android's default (the app closes).</summary>
        protected override bool OnBackButtonPressed() => BindingContext.CastObject<BookingPageViewModel>().Header.OnBackButtonPressed();
    }
}
