/*
 * Android entry activity: runs the base setup, initializes the community toolkit, then loads the
 * shared App.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;

using Shared.Core.Droid;

namespace TordeNex.Droid
{
    [Activity(Theme = "@style/MainTheme", LaunchMode = LaunchMode.SingleTop)]
    public class MainActivity : BaseActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Toolkit initialization sits between base setup and LoadApplication, so it has
            // finished before App is constructed.
            new Xamarin.CommunityToolkit.Initializer.XCTInitCaller().CallInit();
            LoadApplication(new App());
        }
    }
}
