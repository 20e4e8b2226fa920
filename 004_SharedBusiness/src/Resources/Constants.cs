using Shared.Core.MVVM;
using Xamarin.Forms;

namespace Shared.Business.Resources
{
    public static class Constants
    {
        /// <summary>The app logo shown on the load screen (a new view model at each read).</summary>
        public static ImageViewModel LoadScreenImage => new ImageViewModel
        {
            Source = ImageSource.FromFile("logo.png")
        };

        /// <summary>The app logo on the sign-in page.</summary>
        public static ImageViewModel SignInLogo => LoadScreenImage;
    }
}
