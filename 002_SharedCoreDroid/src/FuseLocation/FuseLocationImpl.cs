/*
 * Tracks device location through the Play Services fused location provider and reports GNSS on/off
 * changes. StartLocationUpdates builds a high-accuracy request once, asks the settings client to
 * verify device settings, and registers a GNSS status strategy. A passing check starts updates,
 * which LocationCallbackChanged forwards to OnLocationResult and on to LocationChanged. A failing
 * check goes to StartLocationUpdatesFailure, which may open a resolution dialog and raises
 * LocationError. The strategy, chosen by Android version, feeds OnGpsStatusChanged, which stores
 * ClientStatus and raises GpsStatusChanged. StopLocationUpdates removes updates and raises the
 * status again once removal completes; _isListening decides which fixes get through.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Gms.Common.Apis;
using Android.Gms.Location;
using Android.Gms.Tasks;
using Android.Locations;
using Android.OS;
using Shared.Core.Constant;
using Shared.Core.JLocation;
using Shared.Core.Log;
using Xamarin.Essentials;
using Location = Xamarin.Essentials.Location;
using LocationRequest = Android.Gms.Location.LocationRequest;
using Task = System.Threading.Tasks.Task;

[assembly: Xamarin.Forms.Dependency(typeof(Shared.Core.Droid.FuseLocation.FuseLocationImpl))]

namespace Shared.Core.Droid.FuseLocation
{
    /// <summary>
    /// https://www.codeproject.com/Articles/5278735/Android-Location-Status-Detection-and-Logging-Onli
    /// https://stackoverflow.com/questions/14478179/background-service-with-location-listener-in-android/14495833#14495833
    /// </summary>
    public class FuseLocationImpl : IFuseLocation
    {
        /// <summary>
        /// 10 s. The fastest-interval constant below is derived as 10000 / 2 = 5000 ms.
        /// </summary>
        private const long UpdateIntervalInMilliseconds = 10000;
        private const long _fastestUpdateIntervalInMilliseconds = UpdateIntervalInMilliseconds / 2;
        /// <summary>
        /// Both clients are bound to the activity that is current when this object is built.
        /// </summary>
        private readonly IFusedLocationProviderClient _mFusedLocationClient;
        private readonly ISettingsClient _mSettingsClient;
        /// <summary>
        /// Built once by CreateLocationRequest and then reused, so the interval of the first start
        /// sticks. StartLocationUpdates(5000) followed by StartLocationUpdates(1000) still gets
        /// 5000 ms updates.
        /// </summary>
        private LocationRequest _mLocationRequest;
        private LocationSettingsRequest _mLocationSettingsRequest;
        private readonly LocationCallbackChanged _mLocationCallback;
        /// <summary>
        /// Set on every start and cleared by StopLocationUpdates and by a SettingsChangeUnavailable
        /// failure. While it is false, OnLocationResult drops incoming fixes.
        /// </summary>
        public bool _isListening;
        private LocationManager _mLocationManager;
        /// <summary>
        /// Read on every use, so it is whichever activity is current at that moment, not
        /// necessarily the one the clients were built with.
        /// </summary>
        public static Activity Activity => Platform.CurrentActivity;
        public Action<FuseLocationStatus> GpsStatusChanged { get; set; }
        public Action<IFuseLocation, Location> LocationChanged { get; set; }
        public Action<IFuseLocation, FuseLocationError> LocationError { get; set; }
        /// <summary>
        /// Starts as NotAvailable; the settings check and the GNSS strategy overwrite it.
        /// </summary>
        public FuseLocationStatus ClientStatus { get; set; } = FuseLocationStatus.NotAvailable;
        /// <summary>
        /// These listener bridges are created once, so every start and stop hands the same
        /// instances to the Play Services tasks.
        /// </summary>
        private readonly StartLocationUpdatesOnSuccess _startLocationUpdatesOnSuccess;
        private readonly StartLocationUpdatesOnFailure _startLocationUpdatesOnFailure;
        private readonly StopLocationUpdatesOnComplete _stopLocationUpdatesOnComplete;
        private readonly IGpsStatus _iGpsStatus;

        public FuseLocationImpl()
        {
            _mFusedLocationClient = LocationServices.GetFusedLocationProviderClient(Activity);
            _mSettingsClient = LocationServices.GetSettingsClient(Activity);
            _mLocationCallback = new LocationCallbackChanged(this);
            _startLocationUpdatesOnSuccess = new StartLocationUpdatesOnSuccess(this);
            _startLocationUpdatesOnFailure = new StartLocationUpdatesOnFailure(this);
            _stopLocationUpdatesOnComplete = new StopLocationUpdatesOnComplete(this);

            // Android R and later register GNSS callbacks with the main executor. Oreo MR1 and
            // later use GnssStatus.Callback, and older versions fall back to the GpsStatus
            // listener.
            if (AndroidVersion.R)
            {
                _iGpsStatus = new GnssStatusCallbackGte30(this);
            }
            else if (AndroidVersion.OreoMr1)
            {
                _iGpsStatus = new GnssStatusCallbackGte27(this);
            }
            else
            {
                _iGpsStatus = new GnssStatusCallback(this);
            }

            // The GNSS strategy registers on this cached LocationManager in start and stop.
            BuildLocationManager(Activity);
        }

        /// <inheritdoc />
        public Task<bool> EnableGps()
        {
            // Only reports whether location is on, as judged by the strategy. Returns false when
            // no LocationManager is available.
            var locationManager = Activity.GetSystemService(Context.LocationService) as LocationManager;
            return locationManager != null ? _iGpsStatus.EnableGps(locationManager) : Task.FromResult(false);
        }

        /// <inheritdoc />
        public bool OpenLocationSettings()
        {
            // The settings screen opens with request code 7, and true is returned at once without
            // waiting for the user. The screen's result goes to the activity's own result
            // handling.
            const int requestCodeLocation = 7;
            var intentLocationSetting = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
            Activity.StartActivityForResult(intentLocationSetting, requestCodeLocation);
            return true;
        }

        public Task<bool> IsAccessFineLocationPermission()
        {
            // Before Marshmallow, permissions are granted at install time, so the answer is true.
            if (!AndroidVersion.Marshmallow)
            {
                return Task.FromResult(true);
            }

            var result = Activity.CheckSelfPermission(Android.Manifest.Permission.AccessFineLocation) == Android.Content.PM.Permission.Granted;
            return Task.FromResult(result);
        }

        /// <summary>
        /// Method work with both status only when in use permissions
        /// </summary>
        /// <returns></returns>
        public Task<bool> IsLocationWhenInUse()
        {
            var permissions = new[]
            {
                Android.Manifest.Permission.AccessFineLocation,
                Android.Manifest.Permission.AccessCoarseLocation
            };

            // Both fine and coarse grants are needed, so a user who allowed only approximate
            // location gets false.
            var result = permissions.All(permission => Activity.CheckSelfPermission(permission) == Android.Content.PM.Permission.Granted);
            return Task.FromResult(result);
        }

        /// <summary>
        /// https://developer.android.com/training/location/permissions
        /// </summary>
        /// <returns></returns>
        public Task<bool> IsLocationBackgroundPermissions()
        {
            // Before Android Q, background access is not a separate permission, so the when-in-use
            // check gives the answer.
            if (!AndroidVersion.Q)
            {
                return IsLocationWhenInUse();
            }

            var permissions = new[]
            {
                Android.Manifest.Permission.AccessFineLocation,
                Android.Manifest.Permission.AccessCoarseLocation,
                Android.Manifest.Permission.AccessBackgroundLocation
            };

            var result = permissions.All(permission =>
                Activity.CheckSelfPermission(permission) == Android.Content.PM.Permission.Granted);
            return Task.FromResult(result);
        }

        /// <inheritdoc />
        public LocationMode GetLocationMode()
        {
            try
            {
                if (AndroidVersion.Kitkat)
                {
                    // The raw setting is cast straight to LocationMode, so the enum's numeric
                    // values must line up with the platform's mode constants.
                    var locationMode = Android.Provider.Settings.Secure.GetInt(Activity.ContentResolver, Android.Provider.Settings.Secure.LocationMode);
                    return (LocationMode)locationMode;
                }

                //using older method

                var locationManager = (LocationManager)Activity.GetSystemService(Context.LocationService);
                // The older path maps providers as follows: GPS and network gives HighAccuracy,
                // GPS alone gives SensorsOnly, network alone gives BatteryOnly, and neither falls
                // through to Off.
                bool isGps = locationManager.IsProviderEnabled(LocationManager.GpsProvider);
                bool isNetwork = locationManager.IsProviderEnabled(LocationManager.NetworkProvider);

                if (isGps && isNetwork)
                {
                    return LocationMode.HighAccuracy;
                }

                if (isGps)
                {
                    return LocationMode.SensorsOnly;
                }

                if (isNetwork)
                {
                    return LocationMode.BatteryOnly;
                }
            }
            catch (Android.Provider.Settings.SettingNotFoundException e)
            {
                Logger.Debug(nameof(GetLocationMode), e);
            }

            // Off is also the result when the setting is missing and the exception is logged.
            return LocationMode.Off;
        }

        /// <summary>
        /// Both the interval and the fastest interval take updateTime, at high-accuracy priority.
        /// The settings request is built from the first request and never rebuilt.
        /// </summary>
        private void CreateLocationRequest(int updateTime)
        {
            if (_mLocationRequest != null)
            {
                return;
            }

            _mLocationRequest = LocationRequest.Create();
            _mLocationRequest.SetInterval(updateTime);
            _mLocationRequest.SetFastestInterval(updateTime);
            _mLocationRequest.SetPriority(LocationRequest.PriorityHighAccuracy);

            if (_mLocationSettingsRequest != null)
            {
                return;
            }

            var builder = new LocationSettingsRequest.Builder();
            builder.AddLocationRequest(_mLocationRequest);
            _mLocationSettingsRequest = builder.Build();
        }

        private void BuildLocationManager(Context context)
        {
            if (_mLocationManager == null)
            {
                _mLocationManager = context.GetSystemService(Context.LocationService) as LocationManager;
            }
        }

        public void StartLocationUpdates(int updateTime)
        {
            Logger.Debug("FuseLocation StartLocationUpdates =>>>>", null);
            // Set before the asynchronous settings check, so fixes are accepted as soon as updates
            // start.
            _isListening = true;

            try
            {
                CreateLocationRequest(updateTime);
                var task = _mSettingsClient.CheckLocationSettings(_mLocationSettingsRequest);
                // Play Services removes activity-bound listeners when that activity stops, and
                // runs them on the main thread.
                task.AddOnSuccessListener(Activity, _startLocationUpdatesOnSuccess);
                task.AddOnFailureListener(Activity, _startLocationUpdatesOnFailure);

                // The GNSS callback is registered right away, whatever the settings check later
                // decides.
                _iGpsStatus.RegisterGnssStatusCallback(_mLocationManager);
            }
            catch (Java.Lang.Exception e)
            {
                // Exceptions thrown during setup take the same path as a failed check.
                StartLocationUpdatesFailure(e);
            }
        }

        public void StopLocationUpdates()
        {
            if (!_isListening)
            {
                Logger.Debug("stopLocationUpdates: updates never requested, no-op.", null);
                // A failed settings check ends listening, but the GNSS callback of the start stays.
                _iGpsStatus.UnregisterGnssStatusCallback(_mLocationManager);
                return;
            }

            // Listening ends here, so a removal that completes after a new start leaves it on.
            _isListening = false;
            // With no fused client, nothing is removed and the completion listener never runs.
            _mFusedLocationClient?.RemoveLocationUpdates(_mLocationCallback)
                .AddOnCompleteListener(Activity, _stopLocationUpdatesOnComplete);

            _iGpsStatus.UnregisterGnssStatusCallback(_mLocationManager);
        }

        public void StartLocationUpdatesSuccess(Java.Lang.Object result)
        {
            // Runs from the activity-bound success listener, so Looper.MyLooper() is the main
            // looper and fixes arrive on the main thread.
            ClientStatus = FuseLocationStatus.Available;
            _mFusedLocationClient.RequestLocationUpdates(_mLocationRequest, _mLocationCallback, Looper.MyLooper());
        }

        public void StartLocationUpdatesFailure(Java.Lang.Exception e)
        {
            Logger.Debug("FuseLocation OnFailure =>>>>>>>>>>", null);
            ClientStatus = FuseLocationStatus.NotAvailable;

            // A resolvable error opens the system dialog that fixes settings, under request code
            // 15; the dialog's result goes to the activity.
            if (e is ResolvableApiException rae)
            {
                Logger.WriteFile("ResolvableApiException: Location settings are not satisfied. Attempting to upgrade location settings ");
                try
                {
                    rae.StartResolutionForResult(Activity, 15);
                }
                catch (IntentSender.SendIntentException)
                {
                }
                LocationError?.Invoke(this, FuseLocationError.NotNetworkLocation);
                return;
            }

            // Errors that carry no API status code are only reported.
            if (!(e is ApiException ae))
            {
                LocationError?.Invoke(this, FuseLocationError.NotNetworkLocation);
                return;
            }

            try
            {
                switch (ae.StatusCode)
                {
                    case CommonStatusCodes.ResolutionRequired:
                        Logger.WriteFile("ResolutionRequired: Location settings are not satisfied. Attempting to upgrade location settings ");
                        if (ae is ResolvableApiException resolvable)
                        {
                            resolvable.StartResolutionForResult(Activity, 15);
                        }
                        break;

                    // These settings cannot be fixed here, so listening ends and OnLocationResult
                    // drops any fix that still arrives.
                    case LocationSettingsStatusCodes.SettingsChangeUnavailable:

                        Logger.WriteFile("Location settings are inadequate, and cannot be fixed here. Fix in Settings.");
                        /*Device is turn off GPS*/
                        _isListening = false;
                        ClientStatus = FuseLocationStatus.NotAvailable;
                        break;
                }
            }
            catch (IntentSender.SendIntentException)
            {
                Logger.WriteFile("PendingIntent unable to execute request.");

            }
            // Every branch of this method ends by raising LocationError with NotNetworkLocation,
            // whether or not a dialog was opened.
            LocationError?.Invoke(this, FuseLocationError.NotNetworkLocation);
        }

        public void OnLocationResult(Android.Locations.Location lastLocation)
        {
            if (!_isListening)
            {
                return;
            }

            // The timestamp is the time of delivery here, not the fix time carried by the Android
            // location.
            LocationChanged?.Invoke(this, new Location
            {
                Latitude = lastLocation.Latitude,
                Longitude = lastLocation.Longitude,
                Altitude = lastLocation.Altitude,
                Accuracy = lastLocation.Accuracy,
                Speed = lastLocation.Speed,
                Timestamp = DateTimeOffset.Now
            });
        }

        public void OnGpsStatusChanged(FuseLocationStatus e)
        {
            // The status is stored before listeners run, so handlers that read ClientStatus see
            // the new value.
            ClientStatus = e;
            GpsStatusChanged?.Invoke(e);
        }

        /// <summary>
        /// Removal has finished, whatever its outcome, so the last status is raised again.
        /// </summary>
        public void OnComplete(Android.Gms.Tasks.Task task)
        {
            OnGpsStatusChanged(ClientStatus);
        }
    }

    /// <summary>
    /// Adapter that forwards a passing settings check to StartLocationUpdatesSuccess. It derives
    /// from Java.Lang.Object so Play Services can call it.
    /// </summary>
    class StartLocationUpdatesOnSuccess : Java.Lang.Object, IOnSuccessListener
    {
        FuseLocationImpl LocationImpl { get; }

        public StartLocationUpdatesOnSuccess(FuseLocationImpl locationImpl)
        {
            LocationImpl = locationImpl;
        }

        public void OnSuccess(Java.Lang.Object result)
        {
            LocationImpl.StartLocationUpdatesSuccess(result);
        }
    }

    /// <summary>
    /// Forwards a failed settings check to StartLocationUpdatesFailure.
    /// </summary>
    class StartLocationUpdatesOnFailure : Java.Lang.Object, IOnFailureListener
    {
        FuseLocationImpl LocationImpl { get; }

        public StartLocationUpdatesOnFailure(FuseLocationImpl locationImpl)
        {
            LocationImpl = locationImpl;
        }


        public void OnFailure(Java.Lang.Exception e)
        {
            LocationImpl.StartLocationUpdatesFailure(e);
        }
    }

    /// <summary>
    /// Receives location batches from the fused provider.
    /// </summary>
    class LocationCallbackChanged : LocationCallback
    {
        FuseLocationImpl LocationImpl { get; }

        public LocationCallbackChanged(FuseLocationImpl locationImpl)
        {
            LocationImpl = locationImpl;
        }

        public override void OnLocationResult(LocationResult locationResult)
        {
            base.OnLocationResult(locationResult);
            // Only the batch's last location is forwarded; earlier locations in the same batch are
            // dropped.
            LocationImpl.OnLocationResult(locationResult.LastLocation);
        }
    }

    /// <summary>
    /// Forwards the end of update removal to OnComplete.
    /// </summary>
    class StopLocationUpdatesOnComplete : Java.Lang.Object, IOnCompleteListener
    {
        FuseLocationImpl LocationImpl { get; }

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
