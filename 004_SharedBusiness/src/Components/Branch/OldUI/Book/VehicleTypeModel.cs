using Xamarin.Forms;

namespace Shared.Business.Components.Branch.OldUI.Book
{
    /// <summary>A vehicle type in the vehicle strip (the rest is in VehicleSelectionViewModel.cs).</summary>
    public partial class VehicleTypeModel
    {
        private Color _tintColor;
    }
}
