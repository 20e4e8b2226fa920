// Stand-in for Syncfusion's SfAvatarView (not served here): a round picture. Its ImageSource shows
// through an Image inside it, so the launcher's text screen lists it as an image.
using Syncfusion.XForms.Border;
using Xamarin.Forms;

namespace Syncfusion.XForms.AvatarView
{
    public class SfAvatarView : SfBorder
    {
        public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(
            nameof(ImageSource), typeof(ImageSource), typeof(SfAvatarView), null,
            propertyChanged: (avatar, _, source) => ((Image)((SfAvatarView)avatar).Content).Source = (ImageSource)source);

        public SfAvatarView() => Content = new Image();

        public ImageSource ImageSource
        {
            get => (ImageSource)GetValue(ImageSourceProperty);
            set => SetValue(ImageSourceProperty, value);
        }

        public ContentType ContentType { get; set; }

        public double CornerRadius { get; set; }
    }

    public enum ContentType
    {
        Image
    }
}
