/*
 * Base Android activity for a Xamarin.Forms app, plus a map-marker icon factory that caches by Id.
 * On creation the activity records itself as Current, hooks crash logging, starts the UI libraries
 * and hands the launch intent to notification handling. Permission and activity results go first
 * to the loaded application, if it implements the matching listener interface, and then to keyed
 * listeners added through the Add/Remove methods. The application only hears these results if
 * LoadApplication was called. The Resources override stops the system font scale from enlarging
 * text.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Runtime;
using Android.Views;
using FFImageLoading.Forms.Platform;
using Refractored.XamForms.PullToRefresh.Droid;
using Rg.Plugins.Popup;
using Shared.Core.Droid.FcmApns;
using Shared.Core.Interface;
using Shared.Core.Log;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps.Android;
using Xamarin.Forms.GoogleMaps.Android.Factories;

namespace Shared.Core.Droid
{
    /// <summary>
    /// Subclasses supply the application through LoadApplication; Current always holds the most
    /// recently created instance.
    /// </summary>
    public class BaseActivity : Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        /// <summary>
        /// Created on the first add. Each key holds one listener, and adding an existing key
        /// replaces its listener.
        /// </summary>
        private Dictionary<string, IActivityResultAndroid> _onActivityResultListeners;

        private Dictionary<string, IPermissionsResultAndroid> _onPermissionsResultListeners;
        /// <summary>
        /// Assigned only by LoadApplication and used to forward results to the application.
        /// </summary>
        private Xamarin.Forms.Application _app;

        public static BaseActivity Current { get; private set; }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Each new instance overwrites this static, so it points at the last activity created.
            Current = this;

            // Layouts that FormsAppCompatActivity uses for tab bars and the toolbar, assigned
            // before Forms starts.
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;

            // These handlers only log; the static handlers are attached once for the life of the
            // process, however often an activity is created.
            AppDomain.CurrentDomain.UnhandledException -= CurrentDomainOnUnhandledException;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomainOnUnhandledException;
            TaskScheduler.UnobservedTaskException -= TaskSchedulerOnUnobservedTaskException;
            TaskScheduler.UnobservedTaskException += TaskSchedulerOnUnobservedTaskException;
            // Keeps the keyboard hidden when the window opens and pans the content instead of
            // resizing it when the keyboard appears.
            Window.SetSoftInputMode(SoftInput.StateAlwaysHidden | SoftInput.AdjustPan);

            PullToRefreshLayoutRenderer.Init();
            Xamarin.Essentials.Platform.Init(this, bundle);
            Popup.Init(this);
            // Xamarin.Forms requires feature flags to be set before Forms.Init.
            Forms.SetFlags("SwipeView_Experimental", "RadioButton_Experimental");
            Forms.Init(this, bundle);
            // Google Maps gets the caching factory below, so marker icons that share an Id are
            // converted once.
            var config = new PlatformConfig
            {
                BitmapDescriptorFactory = new CachingNativeBitmapDescriptorFactory()
            };
            CachedImageRenderer.Init(true);
            Xamarin.FormsGoogleMaps.Init(this, bundle, config);
            // The launch intent and later intents from OnNewIntent reach the same helper; only the
            // second argument differs.
            NotificationManagerUtils.CreateNotificationFromIntent(Intent, false);
        }

        protected override void OnNewIntent(Intent intent)
        {
            NotificationManagerUtils.CreateNotificationFromIntent(intent, true);
        }

        protected void LoadApplication(Xamarin.Forms.Application application)
        {
            _app = application;
            base.LoadApplication(application);
        }

        /// <summary>
        /// Registers or replaces the listener under the key, then logs the new listener count.
        /// </summary>
        public void AddOnPermissionsResultListener(string key, IPermissionsResultAndroid channel)
        {
            if (_onPermissionsResultListeners == null)
            {
                _onPermissionsResultListeners = new Dictionary<string, IPermissionsResultAndroid>(1);
            }

            if (_onPermissionsResultListeners.ContainsKey(key))
            {
                _onPermissionsResultListeners[key] = channel;
            }
            else
            {
                _onPermissionsResultListeners.Add(key, channel);
            }

            Logger.WriteFile(string.Format("AddOnPermissionsResultListener Count== {0}",
                _onPermissionsResultListeners.Count), null);
        }

        public void RemoveOnPermissionsResultListener(string key)
        {
            _onPermissionsResultListeners?.Remove(key);
        }

        public void AddOnActivityResultListener(string key, IActivityResultAndroid channel)
        {
            if (_onActivityResultListeners == null)
            {
                _onActivityResultListeners = new Dictionary<string, IActivityResultAndroid>(1);
            }

            if (_onActivityResultListeners.ContainsKey(key))
            {
                _onActivityResultListeners[key] = channel;
            }
            else
            {
                _onActivityResultListeners.Add(key, channel);
            }
        }

        public void RemoveOnActivityResultListener(string key)
        {
            _onActivityResultListeners?.Remove(key);
        }

        /// <summary>
        /// Xamarin.Essentials gets the result first so its pending permission requests can
        /// complete. The application and every listener then get the grant results converted to
        /// ints.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions,
            [GeneratedEnum] Permission[] grantResults)
        {
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            var channel = _app as IPermissionsResultAndroid;
            if (channel != null)
            {
                channel.OnPermissionsResult(requestCode, permissions,
                    Array.ConvertAll(grantResults, grantResult => (int)grantResult));
            }

            // Returns when the dictionary is null, because null compared with 0 is false, and also
            // when it is empty.
            if (!(_onPermissionsResultListeners?.Count > 0)) return;
            // Iterates over a copy, so a listener can remove itself during its callback without
            // breaking the loop.
            foreach (var c in _onPermissionsResultListeners.Values.ToList())
            {
                c.OnPermissionsResult(requestCode, permissions,
                    Array.ConvertAll(grantResults, grantResult => (int)grantResult));
            }
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            var channel = _app as IActivityResultAndroid;
            Dictionary<string, object> dataMap = null;
            // The extras map is built only when the application implements the interface.
            // Otherwise dataMap stays null, and the listeners below get null too.
            if (channel != null)
            {
                var extras = data?.Extras;
                ICollection<string> keySet = extras?.KeySet();
                // With no data, no extras or an empty key set, dataMap is left null rather than
                // set to an empty map.
                if (keySet != null && keySet.Count > 0)
                {
                    dataMap = new Dictionary<string, object>();
                    foreach (var key in keySet)
                    {
                        // Values are taken as the raw objects held in the Bundle.
                        dataMap.Add(key, extras.Get(key));
                    }
                }

                channel.OnActivityResult(requestCode, (int)resultCode, dataMap);
            }

            if (!(_onActivityResultListeners?.Count > 0)) return;
            // The listeners get the same extras map as the application.
            foreach (var c in _onActivityResultListeners.Values.ToList())
            {
                c.OnActivityResult(requestCode, (int)resultCode, dataMap);
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
        }

        protected override void OnStop()
        {
            base.OnStop();
        }

        /// <summary>
        /// Caps text scaling at 1. A system font scale of 1.3 yields resources from a context whose
        /// scale is set to 1, while a scale of 0.85 returns the base resources unchanged.
        /// </summary>
        public override Android.Content.Res.Resources Resources
        {
            get
            {
                // Falls back to a fresh Configuration when the base one is null.
                var config = base.Resources.Configuration ?? new Configuration();
                if (config.FontScale > 1)
                {
                    config.FontScale = 1;
                    return this.CreateConfigurationContext(config).Resources;
                }

                return base.Resources;
            }
        }

        /// <summary>
        /// Logs unobserved task exceptions; any exception thrown by the logger itself is swallowed.
        /// </summary>
        private static void TaskSchedulerOnUnobservedTaskException(object sender,
            UnobservedTaskExceptionEventArgs unobservedTaskExceptionEventArgs)
        {
            try
            {
                Logger.WriteFile("Crash Report TaskSchedulerOnUnobservedTaskException",
                    unobservedTaskExceptionEventArgs.Exception);
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// ExceptionObject is only typed as object, so its string form is logged; logger failures
        /// are swallowed.
        /// </summary>
        private static void CurrentDomainOnUnhandledException(object sender,
            UnhandledExceptionEventArgs unhandledExceptionEventArgs)
        {
            try
            {
                Logger.WriteFile("Crash Report CurrentDomainOnUnhandledException",
                    unhandledExceptionEventArgs.ExceptionObject?.ToString(), null);
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Writes a crash report for the exception and ignores any failure of the logger itself.
        /// </summary>
        private static void LogUnhandledException(Exception exception)
        {
            try
            {
                Logger.WriteFile("Crash Report", exception);
            }
            catch (Exception e)
            {
            }
        }
    }

    /// <summary>
    /// Turns Forms map bitmap descriptors into native ones, caching them by descriptor Id in a
    /// thread-safe dictionary.
    /// </summary>
    public sealed class CachingNativeBitmapDescriptorFactory : IBitmapDescriptorFactory
    {
        readonly ConcurrentDictionary<string, BitmapDescriptor> _cache = new ConcurrentDictionary<string, BitmapDescriptor>();

        public BitmapDescriptor ToNative(Xamarin.Forms.GoogleMaps.BitmapDescriptor descriptor)
        {
            var defaultFactory = DefaultBitmapDescriptorFactory.Instance;
            if (!string.IsNullOrEmpty(descriptor.Id))
            {
                // The first descriptor seen for an Id is converted and stored. Later descriptors
                // with the same Id get that stored native descriptor back, whatever their other
                // contents.
                return _cache.GetOrAdd(descriptor.Id, _ => defaultFactory.ToNative(descriptor));
            }

            // Descriptors with a null or empty Id are converted again on every call.
            return defaultFactory.ToNative(descriptor);
        }
    }
}
