using Shared.Core.MVVM;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;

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

        /// <summary>Whether the pickup and destination markers take the theme's colours.</summary>
        public const bool IsMarkerTintColor = true;

        /// <summary>Where a map opens when no location is known (Ho Chi Minh City centre).</summary>
        public static readonly Position DefaultLocation = new Position(10.7769, 106.7009);
    }
}
