// Stand-in for Syncfusion's SfBorder (not served here): a content view with a border. Nothing is
// drawn; its content shows as usual.
using Xamarin.Forms;

namespace Syncfusion.XForms.Border
{
    public class SfBorder : ContentView
    {
        public Color BorderColor { get; set; }
    }
}
