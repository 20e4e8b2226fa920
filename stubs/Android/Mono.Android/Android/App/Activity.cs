// Stand-in for the phone API (Mono.Android, not available here): Android.App.Activity, Application
// and Service. AndroidDevice drives the lifecycle on the main looper thread.
using System;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        FirstUser = 1,
        Ok = -1
    }

    public class Application : ContextWrapper
    {
        public Application()
        {
        }

        protected Application(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>The running app's Application (a plain one before Boot).</summary>
        public static Context Context => AndroidDevice.Application;

        public override Context ApplicationContext => this;

        public virtual void OnCreate()
        {
        }
    }

    public class Service : ContextWrapper
    {
    }

    public class Activity : ContextWrapper
    {
        internal enum LifeState { Initialized, Created, Started, Resumed, Paused, Stopped, Destroyed }

        private Window _window;

        internal LifeState State { get; set; }
        internal Activity Caller { get; set; }
        internal int RequestCode { get; set; } = -1;
        internal Result ResultCode { get; private set; } = Result.Canceled;
        internal Intent ResultData { get; private set; }
        internal bool NoHistory => Attribute.GetCustomAttribute(GetType(), typeof(ActivityAttribute)) is ActivityAttribute a && a.NoHistory
                                   || (Intent != null && Intent.Flags.HasFlag(ActivityFlags.NoHistory));

        public Intent Intent { get; set; }
        public Window Window => _window ??= new Window(this);
        /// <summary>
        /// Always null in this stub, unlike Android, which returns the view that holds focus.
        /// </summary>
        public View CurrentFocus => null;
        public bool IsFinishing { get; private set; }
        public bool IsDestroyed => State == LifeState.Destroyed;
        public bool IsResumed => State == LifeState.Resumed;

        public void Finish()
        {
            IsFinishing = true;
            AndroidDevice.Finish(this);
        }

        public void SetResult(Result resultCode) => SetResult(resultCode, null);

        public void SetResult(Result resultCode, Intent data)
        {
            ResultCode = resultCode;
            ResultData = data;
        }

        public override void StartActivity(Intent intent) => AndroidDevice.StartActivity(this, intent, -1);

        public void StartActivityForResult(Intent intent, int requestCode) => AndroidDevice.StartActivity(this, intent, requestCode);

        /// <summary>Asks the user (AndroidDevice.PermissionAnswer) and calls OnRequestPermissionsResult back.</summary>
        public void RequestPermissions(string[] permissions, int requestCode) => AndroidDevice.RequestPermissions(this, permissions, requestCode);

        /// <summary>
        /// Ignored here. Android applies these animations to the next activity transition.
        /// </summary>
        public void OverridePendingTransition(int enterAnim, int exitAnim)
        {
        }

        public virtual void OnBackPressed() => Finish();

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
        }

        /// <summary>
        /// The lifecycle bases are empty and nothing checks that overrides call them. Android
        /// throws SuperNotCalledException when a lifecycle override such as OnCreate or OnStop
        /// skips its base call.
        /// </summary>
        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnRestart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        internal void PerformCreate(Bundle state)
        {
            State = LifeState.Created;
            OnCreate(state);
        }

        internal void PerformStart()
        {
            if (State == LifeState.Stopped) OnRestart();
            State = LifeState.Started;
            OnStart();
        }

        internal void PerformResume()
        {
            State = LifeState.Resumed;
            OnResume();
        }

        internal void PerformPause()
        {
            State = LifeState.Paused;
            OnPause();
        }

        internal void PerformStop()
        {
            State = LifeState.Stopped;
            OnStop();
        }

        internal void PerformDestroy()
        {
            IsFinishing = true;
            State = LifeState.Destroyed;
            OnDestroy();
        }

        internal void PerformNewIntent(Intent intent) => OnNewIntent(intent);

        internal void PerformActivityResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);
    }
}
