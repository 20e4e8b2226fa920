using Shared.Business.Components.Home.Main;
using Shared.Business.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

// Xaml Optimization
using Color = Xamarin.Forms.Color;

namespace Shared.Business.Components.Home.Book
{
    public partial class BookingConfirmFragment : MainGrid
    {
    }
}
