using Xamarin.Forms;

namespace Shared.Core.Widget
{
    /// <summary>A frame whose border has a width as well as a colour and corner radius.</summary>
    public class JFrame : Frame
    {
        public static readonly BindableProperty BorderWidthProperty =
            BindableProperty.Create(nameof(BorderWidth), typeof(double), typeof(JFrame), 1d);

        public double BorderWidth
        {
            get => (double)GetValue(BorderWidthProperty);
            set => SetValue(BorderWidthProperty, value);
        }
    }
}
