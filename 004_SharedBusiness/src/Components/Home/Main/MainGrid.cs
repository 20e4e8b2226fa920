using Xamarin.Forms;

namespace Shared.Business.Components.Home.Main
{
    /// <summary>A fragment of the booking page (its view model is a MainViewModel, set by its XAML).</summary>
    public class MainGrid : Grid
    {
    }
}
