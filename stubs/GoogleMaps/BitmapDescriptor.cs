// Stand-in for Xamarin.Forms.GoogleMaps (not served here): a marker image description. Descriptors
// made from the same source share an Id, which the Android side uses to cache native bitmaps.
namespace Xamarin.Forms.GoogleMaps
{
    public sealed class BitmapDescriptor
    {
        internal BitmapDescriptor(string id) => Id = id;

        public string Id { get; }
    }

    public static class BitmapDescriptorFactory
    {
        /// <summary>A marker image from the app's bundled images; its Id is the image name.</summary>
        public static BitmapDescriptor FromBundle(string bundleName) => new BitmapDescriptor(bundleName);
    }
}
