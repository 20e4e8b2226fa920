/*
 * Wraps the Play Services fused location client behind IFuseLocation and turns native location
 * fixes, GPS status events and settings-check results into the three public Action callbacks.
 * StartLocationUpdates builds one LocationRequest and one settings request, then asks the settings
 * client to check them. The small listener classes at the bottom pass the asynchronous answers
 * back into OnSuccess or OnFailure, and OnSuccess is the step that subscribes to fixes.
 * StopLocationUpdates removes that subscription, and its completion listener resets
 * MRequestingLocationUpdates and ClientStatus. The request objects, the callback instances and the
 * activity captured in the constructor are reused across every start/stop cycle.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Common.Apis;
using Android.Gms.Location;
using Android.Locations;
using Android.OS;
using Shared.Core.JLocation;
using Shared.Core.Log;
using LocationMode = Shared.Core.Constant.LocationMode;

namespace Shared.Core.Droid.Dependency
{
    public class FuseLocationImpl : IFuseLocation
    {
        /// <summary>
        /// Static so that the instance field initializer below can read it when each object is
        /// built.
        /// </summary>
        private static long UpdateIntervalInMilliseconds = 10000L;

        private readonly Activity _activity;
        private readonly FusedLocationProviderClient _mFusedLocationClient;
        private readonly SettingsClient _mSettingsClient;
        private LocationRequest _mLocationRequest;
        private LocationSettingsRequest _mLocationSettingsRequest;
        private readonly LocationCallbackChanged _mLocationCallback;
        private Location _mCurrentLocation;
        /// <summary>
        /// Public and writable, so code outside this class can also change whether
        /// StopLocationUpdates acts.
        /// </summary>
        public bool MRequestingLocationUpdates;
        private LocationManager _mLocationManager;
        private readonly GnssStatusCallback _gnssStatusCallback;
        private readonly StartLocationUpdatesOnSuccess _startLocationUpdatesOnSuccess;
        private readonly StartLocationUpdatesOnFailure _startLocationUpdatesOnFailure;
        private readonly StopLocationUpdatesOnComplete _stopLocationUpdatesOnComplete;
        /// <summary>
        /// Half the default interval: 10000 / 2 = 5000 ms. StartLocationUpdates sets both intervals
        /// from its own argument instead.
        /// </summary>
        private readonly long _fastestUpdateIntervalInMilliseconds = UpdateIntervalInMilliseconds / 2L;

        public Action<FuseLocationStatus> GpsStatusChanged { get; set; }

        public Action<IFuseLocation, Xamarin.Essentials.Location> LocationChanged { get; set; }

        public Action<IFuseLocation, FuseLocationError> LocationError { get; set; }

        public ClientStatus ClientStatus { get; set; }

        /// <summary>
        /// Captures the activity that is in front at construction time; every later listener
        /// registration, settings dialog and system-service lookup uses that same activity, even if
        /// another has come forward. Each callback object is created once here so the same instance
        /// can be registered and later removed.
        /// </summary>
        public FuseLocationImpl()
        {
            _activity = Xamarin.Essentials.Platform.CurrentActivity;
            _mFusedLocationClient = LocationServices.GetFusedLocationProviderClient(_activity);
            _mSettingsClient = LocationServices.GetSettingsClient(_activity);
            _gnssStatusCallback = new GnssStatusCallback(this);
            _mLocationCallback = new LocationCallbackChanged(this);
            _startLocationUpdatesOnSuccess = new StartLocationUpdatesOnSuccess(this);
            _startLocationUpdatesOnFailure = new StartLocationUpdatesOnFailure(this);
            _stopLocationUpdatesOnComplete = new StopLocationUpdatesOnComplete(this);
            BuildLocationManager(_activity);
        }

        /// <summary>
        /// Only reads provider state: true if either the GPS or the network provider is on, false
        /// if either both are off or the location service is unavailable.
        /// </summary>
        public Task<bool> EnableGps()
        {
            var locationManager = (LocationManager)_activity.GetSystemService(Context.LocationService);
            if (locationManager == null)
            {
                return Task.FromResult(false);
            }

            var isGpsEnabled = locationManager.IsProviderEnabled(LocationManager.GpsProvider);
            var isNetworkEnabled = locationManager.IsProviderEnabled(LocationManager.NetworkProvider);
            return Task.FromResult(isGpsEnabled || isNetworkEnabled);
        }

        /// <summary>
        /// Request code 7 comes back to the activity's result handler; true means the screen was
        /// launched, not that location was turned on.
        /// </summary>
        public bool OpenLocationSettings()
        {
            var intent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
            _activity.StartActivityForResult(intent, 7);
            return true;
        }

        /// <summary>
        /// Checks fine location only, so an app granted only coarse location gets false.
        /// </summary>
        public Task<bool> IsPermissionLocation()
        {
            var isGranted = _activity.CheckSelfPermission(Android.Manifest.Permission.AccessFineLocation) == Permission.Granted;
            return Task.FromResult(isGranted);
        }

        public LocationMode GetLocationMode()
        {
            try
            {
                // From KitKat on, the secure setting holds the mode as an integer that is cast
                // straight to LocationMode, so the enum's values must line up with the platform
                // constants.
                if (AndroidVersion.Kitkat)
                {
                    var mode = Android.Provider.Settings.Secure.GetInt(_activity.ContentResolver,
                        Android.Provider.Settings.Secure.LocationMode);
                    return (LocationMode)mode;
                }

                // Older systems derive the mode from the providers: both on gives HighAccuracy,
                // GPS alone SensorsOnly, network alone BatterySaving, and neither falls through to
                // Off.
                var locationManager = (LocationManager)_activity.GetSystemService(Context.LocationService);
                var isGpsEnabled = locationManager.IsProviderEnabled(LocationManager.GpsProvider);
                var isNetworkEnabled = locationManager.IsProviderEnabled(LocationManager.NetworkProvider);
                if (isGpsEnabled && isNetworkEnabled)
                {
                    return LocationMode.HighAccuracy;
                }

                if (isGpsEnabled)
                {
                    return LocationMode.SensorsOnly;
                }

                if (isNetworkEnabled)
                {
                    return LocationMode.BatterySaving;
                }
            }
            catch (Android.Provider.Settings.SettingNotFoundException e)
            {
                // A missing setting is logged and the method then reports Off.
                Logger.Debug("GetLocationMode", e);
            }

            return LocationMode.Off;
        }

        /// <summary>
        /// Built once per instance, so a later call with a different interval keeps the first one;
        /// for example, starting with 1000 and then with 5000 still uses 1000 ms. The normal and
        /// fastest intervals both take that value, with high-accuracy priority.
        /// </summary>
        private void CreateLocationRequest(int updateTime)
        {
            if (_mLocationRequest != null)
            {
                return;
            }

            _mLocationRequest = new LocationRequest();
            _mLocationRequest.SetInterval(updateTime);
            _mLocationRequest.SetFastestInterval(updateTime);
            _mLocationRequest.SetPriority(LocationRequest.PriorityHighAccuracy);
        }

        private void BuildLocationManager(Context context)
        {
            if (_mLocationManager == null)
            {
                _mLocationManager = (LocationManager)context.GetSystemService(Context.LocationService);
            }
        }

        /// <summary>
        /// Must run after CreateLocationRequest because it wraps _mLocationRequest. Like the
        /// request, it is built only once.
        /// </summary>
        private void BuildLocationSettingsRequest()
        {
            if (_mLocationSettingsRequest != null)
            {
                return;
            }

            var builder = new LocationSettingsRequest.Builder();
            builder.AddLocationRequest(_mLocationRequest);
            _mLocationSettingsRequest = builder.Build();
        }

        /// <summary>
        /// The flag is set before the asynchronous check answers, so StopLocationUpdates can act
        /// while the check is still pending. The listeners are bound to the activity, so Play
        /// Services drops them when that activity stops. The GPS status listener is added at once,
        /// whatever the settings outcome.
        /// </summary>
        public void StartLocationUpdates(int updateTime)
        {
            MRequestingLocationUpdates = true;
            CreateLocationRequest(updateTime);
            BuildLocationSettingsRequest();
            var task = _mSettingsClient.CheckLocationSettings(_mLocationSettingsRequest);
            task.AddOnSuccessListener(_activity, _startLocationUpdatesOnSuccess);
            task.AddOnFailureListener(_activity, _startLocationUpdatesOnFailure);
            _mLocationManager?.AddGpsStatusListener(_gnssStatusCallback);
        }

        /// <summary>
        /// Only acts once MRequestingLocationUpdates is true: StartLocationUpdates sets it, a failed
        /// settings check or a finished removal clears it.
        /// </summary>
        public void StopLocationUpdates()
        {
            if (!MRequestingLocationUpdates)
            {
                Logger.Debug("stopLocationUpdates: updates never requested, no-op.");
                return;
            }

            _mFusedLocationClient?.RemoveLocationUpdates(_mLocationCallback)
                .AddOnCompleteListener(_activity, _stopLocationUpdatesOnComplete);
            _mLocationManager?.RemoveGpsStatusListener(_gnssStatusCallback);
        }

        /// <summary>
        /// Runs after the settings check passes. Fixes then arrive through _mLocationCallback on
        /// this thread's looper, which is the main thread for an activity-bound listener.
        /// </summary>
        public void OnSuccess(Java.Lang.Object result)
        {
            ClientStatus = ClientStatus.Started;
            _mFusedLocationClient.RequestLocationUpdates(_mLocationRequest, _mLocationCallback, Looper.MyLooper());
        }

        /// <summary>
        /// ResolutionRequired shows the system dialog that lets the user change the settings, and
        /// the dialog's result returns to the activity under request code 20.
        /// SettingsChangeUnavailable also clears the requesting flag, while other codes only mark
        /// the client stopped. LocationError fires in every case, even after a dialog was shown.
        /// </summary>
        public void OnFailure(Java.Lang.Exception e)
        {
            Logger.Debug("FuseLocation OnFailure =>>>>>>>>>>");
            ClientStatus = ClientStatus.Stopped;
            switch (((ApiException)e).StatusCode)
            {
                case CommonStatusCodes.ResolutionRequired:
                    Logger.WriteFile("Location settings are not satisfied. Attempting to upgrade location settings ");
                    try
                    {
                        var resolvable = (ResolvableApiException)e;
                        resolvable.StartResolutionForResult(_activity, 20);
                    }
                    catch (IntentSender.SendIntentException)
                    {
                        Logger.WriteFile("PendingIntent unable to execute request.");
                    }

                    break;
                case LocationSettingsStatusCodes.SettingsChangeUnavailable:
                    Logger.WriteFile("Location settings are inadequate, and cannot be fixed here. Fix in Settings.");
                    MRequestingLocationUpdates = false;
                    ClientStatus = ClientStatus.Stopped;
                    break;
            }

            LocationError?.Invoke(this, FuseLocationError.SettingsNotSatisfied);
        }

        /// <summary>
        /// Keeps the raw fix and raises LocationChanged with a Xamarin.Essentials copy.
        /// Location.Time is milliseconds since the Unix epoch, which is why
        /// FromUnixTimeMilliseconds is used.
        /// </summary>
        public void OnLocationResult(Location lastLocation)
        {
            _mCurrentLocation = lastLocation;
            LocationChanged?.Invoke(this, new Xamarin.Essentials.Location
            {
                Latitude = lastLocation.Latitude,
                Longitude = lastLocation.Longitude,
                Altitude = lastLocation.Altitude,
                Accuracy = lastLocation.Accuracy,
                Speed = lastLocation.Speed,
                Timestamp = DateTimeOffset.FromUnixTimeMilliseconds(lastLocation.Time)
            });
        }

        public void OnGpsStatusChanged(FuseLocationStatus e)
        {
            GpsStatusChanged?.Invoke(e);
        }

        /// <summary>
        /// Called when RemoveLocationUpdates finishes, whether or not it succeeded, so the state is
        /// reset in both cases.
        /// </summary>
        public void OnComplete(Android.Gms.Tasks.Task task)
        {
            MRequestingLocationUpdates = false;
            ClientStatus = ClientStatus.Stopped;
        }
    }

    /// <summary>
    /// Each listener adapter derives from Java.Lang.Object so that Play Services can hold it as a
    /// Java listener; it only forwards to the matching FuseLocationImpl method.
    /// </summary>
    internal class StartLocationUpdatesOnSuccess : Java.Lang.Object, Android.Gms.Tasks.IOnSuccessListener
    {
        private FuseLocationImpl LocationImpl { get; }

        public StartLocationUpdatesOnSuccess(FuseLocationImpl locationImpl)
        {
            LocationImpl = locationImpl;
        }

        public void OnSuccess(Java.Lang.Object result)
        {
            LocationImpl.OnSuccess(result);
        }
    }

    internal class StartLocationUpdatesOnFailure : Java.Lang.Object, Android.Gms.Tasks.IOnFailureListener
    {
        private FuseLocationImpl LocationImpl { get; }

        public StartLocationUpdatesOnFailure(FuseLocationImpl locationImpl)
        {
            LocationImpl = locationImpl;
        }

        public void OnFailure(Java.Lang.Exception e)
        {
            LocationImpl.OnFailure(e);
        }
    }

    internal class GnssStatusCallback : Java.Lang.Object, GpsStatus.IListener
    {
        private FuseLocationImpl LocationImpl { get; }

        /// <summary>
        /// Starts at -1, a value no GpsEvent has, so the first event always differs and is
        /// forwarded; repeats of the current event are dropped.
        /// </summary>
        public int State { get; private set; } = -1;

        public GnssStatusCallback(FuseLocationImpl locationImpl)
        {
            LocationImpl = locationImpl;
        }

        public void OnGpsStatusChanged(GpsEvent e)
        {
            if (State == (int)e)
            {
                return;
            }

            State = (int)e;
            // The cast keeps the numeric value, so FuseLocationStatus must mirror GpsEvent's
            // values.
            LocationImpl?.OnGpsStatusChanged((FuseLocationStatus)e);
        }
    }

    internal class LocationCallbackChanged : LocationCallback
    {
        private FuseLocationImpl LocationImpl { get; }

        public LocationCallbackChanged(FuseLocationImpl locationImpl)
        {
            LocationImpl = locationImpl;
        }

        public override void OnLocationResult(LocationResult locationResult)
        {
            base.OnLocationResult(locationResult);
            // Only the most recent fix of a batch is forwarded; earlier locations in the same
            // result are not passed on.
            LocationImpl.OnLocationResult(locationResult.LastLocation);
        }
    }

    internal class StopLocationUpdatesOnComplete : Java.Lang.Object, Android.Gms.Tasks.IOnCompleteListener
    {
        private FuseLocationImpl LocationImpl { get; }

        public StopLocationUpdatesOnComplete(FuseLocationImpl locationImpl)
        {
            LocationImpl = locationImpl;
        }

        public void OnComplete(Android.Gms.Tasks.Task task)
        {
            LocationImpl.OnComplete(task);
        }
    }
}
