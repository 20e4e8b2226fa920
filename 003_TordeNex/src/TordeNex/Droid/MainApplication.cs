/*
 * Declares the Android application class with its label, the splash activity used for managing
 * storage space, and the Maps API key metadata. Native construction is passed straight to the base
 * class.
 */
using System;

using Android.App;
using Android.Content.PM;
using Android.Runtime;
using Android.OS;
using Android.Content;
using Shared.Core.Droid;

namespace TordeNex.Droid
{
    [Application(Label = "Sample Ride",
         ManageSpaceActivity = typeof(SplashActivity))]
    [MetaData("com.google.android.maps.v2.API_KEY", Value = "YOUR_GOOGLE_MAPS_API_KEY")]
    public class MainApplication : BaseApplication
    {
        public MainApplication(IntPtr handle, JniHandleOwnership transer)
          : base(handle, transer)
        {

        }
    }
}
