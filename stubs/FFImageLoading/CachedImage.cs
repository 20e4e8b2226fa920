// Stand-in for FFImageLoading's CachedImage (not served here): an image view with FFImageLoading's
// cache and decoding settings, which are only kept. Source shows as on any Image.
using FFImageLoading.Cache;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        /// <summary>Shown while Source loads.</summary>
        public ImageSource LoadingPlaceholder { get; set; }

        /// <summary>Shown when Source fails to load.</summary>
        public ImageSource ErrorPlaceholder { get; set; }

        public bool DownsampleToViewSize { get; set; }

        public CacheType CacheType { get; set; }

        public bool BitmapOptimizations { get; set; }
    }
}

namespace FFImageLoading.Cache
{
    /// <summary>Where loaded images are cached.</summary>
    public enum CacheType
    {
        All
    }
}
