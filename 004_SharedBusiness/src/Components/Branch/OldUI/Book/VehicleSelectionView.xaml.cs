/*
 * Grid view for choosing a vehicle that links its binding-context view model to the booking
 * fragment view model passed into its constructor.
 */
using Shared.Business.Components.Home.Book;
using Shared.Core.Extender;
using Shared.Business.Components.Home.Main;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Business.Components.Branch.OldUI.Book
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VehicleSelectionView : Grid
    {
        #region CONSTRUCTOR

        public VehicleSelectionView(BookingFragmentViewModel viewModel)
        {
            // Runs before the binding context is read, so any context the markup assigns is
            // already in place.
            InitializeComponent();

            var vm = BindingContext.CastObject<VehicleSelectionViewModel>();
            vm.BookingFragmentViewModel = viewModel;
        }

        #endregion
    }
}
