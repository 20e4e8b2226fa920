// Stand-in for the phone API of the app's plugins (not available here): their Android init calls.
// Nothing is drawn here, so each init only records that it ran; GoogleMaps keeps its config.
using System;

namespace Xamarin
{
    public static class FormsGoogleMaps
    {
        public static bool IsInitialized { get; private set; }

        public static Xamarin.Forms.GoogleMaps.Android.PlatformConfig Config { get; private set; }

        public static void Init(global::Android.App.Activity activity, global::Android.OS.Bundle bundle, Xamarin.Forms.GoogleMaps.Android.PlatformConfig config)
        {
            Config = config ?? new Xamarin.Forms.GoogleMaps.Android.PlatformConfig();
            IsInitialized = true;
        }
    }
}

namespace Xamarin.Forms.GoogleMaps.Android
{
    public sealed class PlatformConfig
    {
        public Factories.IBitmapDescriptorFactory BitmapDescriptorFactory { get; set; }
    }
}

namespace Xamarin.Forms.GoogleMaps.Android.Factories
{
    public interface IBitmapDescriptorFactory
    {
        global::Android.Gms.Maps.Model.BitmapDescriptor ToNative(Xamarin.Forms.GoogleMaps.BitmapDescriptor descriptor);
    }

    public sealed class DefaultBitmapDescriptorFactory : IBitmapDescriptorFactory
    {
        public static DefaultBitmapDescriptorFactory Instance { get; } = new DefaultBitmapDescriptorFactory();

        public global::Android.Gms.Maps.Model.BitmapDescriptor ToNative(Xamarin.Forms.GoogleMaps.BitmapDescriptor descriptor) =>
            new global::Android.Gms.Maps.Model.BitmapDescriptor(descriptor.Id);
    }
}

namespace Refractored.XamForms.PullToRefresh.Droid
{
    public static class PullToRefreshLayoutRenderer
    {
        public static bool IsInitialized { get; private set; }

        public static void Init() => IsInitialized = true;
    }
}

namespace FFImageLoading.Forms.Platform
{
    public static class CachedImageRenderer
    {
        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// The argument is ignored; the library uses it to choose its fast renderer.
        /// </summary>
        public static void Init(bool? enableFastRenderer) => IsInitialized = true;
    }
}

namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        public static global::Android.Content.Context Context { get; private set; }

        public static void Init(global::Android.Content.Context context) => Context = context;
    }
}

namespace Xamarin.CommunityToolkit.Helpers
{
    public static class XCT
    {
        public static bool IsInitialized { get; private set; }

        public static void Init() => IsInitialized = true;
    }
}
