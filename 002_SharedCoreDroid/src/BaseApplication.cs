using System;
using Android.App;
using Android.OS;
using Android.Runtime;

namespace Shared.Core.Droid
{
    /// <summary>
    /// Base of the app's Application class. At start it tells the shared code which Android release
    /// the phone runs and which one the app targets (AndroidVersion).
    /// </summary>
    public class BaseApplication : Application
    {
        protected BaseApplication(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();
            AndroidVersion.SdkInt = (int)Build.VERSION.SdkInt;
            AndroidVersion.TargetSdkInt = (int?)ApplicationInfo?.TargetSdkVersion ?? 0;
        }
    }
}
