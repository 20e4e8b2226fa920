/*
 * Builds its layout from XAML, then fixes the size at 100 by 30 and anchors scaling and rotation
 * at the bottom centre.
 */
using Shared.Business.Resources;
using Shared.Core.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Business.Components.Branch.OldUI.Book
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CenterViewMarker : Grid
    {
        public CenterViewMarker()
        {
            InitializeComponent();
            HeightRequest = 30;
            WidthRequest = 100;
            AnchorX = 0.5;
            AnchorY = 1;
        }
    }
}
