/*
 * Code-behind for a Grid whose content comes entirely from its compiled XAML, which construction
 * loads.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Business.Components.Branch.OldUI.Book
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectionVehicleTitle : Grid
    {
        public SelectionVehicleTitle()
        {
            InitializeComponent();
        }
    }
}
