using Xamarin.Forms;

namespace Shared.Core.Widget
{
    /// <summary>The app's text entry.</summary>
    public class JEntry : Entry
    {
    }
}
