// Stand-in for the phone API (Google Play services bindings, not available here): tasks, status
// codes, the fused location provider and settings check, the SMS Retriever, map bitmaps.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace Android.Gms.Tasks
{
    public interface IOnSuccessListener : IJavaObject
    {
        void OnSuccess(Java.Lang.Object result);
    }

    public interface IOnFailureListener : IJavaObject
    {
        void OnFailure(Java.Lang.Exception e);
    }

    public interface IOnCompleteListener : IJavaObject
    {
        void OnComplete(Task task);
    }

    /// <summary>A Play services task: listeners run on the main thread once it is done.</summary>
    public abstract class Task : Java.Lang.Object
    {
        private readonly List<Action> _waiting = new List<Action>();

        public bool IsComplete { get; private set; }
        public bool IsSuccessful => IsComplete && Exception == null;
        public Java.Lang.Object Result { get; private set; }
        public Java.Lang.Exception Exception { get; private set; }

        /// <summary>
        /// The activity argument of all three Add...Listener methods is ignored. Listeners
        /// therefore run even after that activity stops, whereas in Play services a listener added
        /// with an activity is removed in the activity's onStop.
        /// </summary>
        public Task AddOnSuccessListener(Activity activity, IOnSuccessListener listener) =>
            When(() => { if (IsSuccessful) listener.OnSuccess(Result); });

        public Task AddOnFailureListener(Activity activity, IOnFailureListener listener) =>
            When(() => { if (Exception != null) listener.OnFailure(Exception); });

        public Task AddOnCompleteListener(Activity activity, IOnCompleteListener listener) => When(() => listener.OnComplete(this));

        internal void Complete(Java.Lang.Object result, Java.Lang.Exception error)
        {
            List<Action> waiting;
            lock (_waiting)
            {
                Result = result;
                Exception = error;
                IsComplete = true;
                waiting = _waiting.ToList();
                _waiting.Clear();
            }
            foreach (var action in waiting) Looper.MainLooper.Post(action);
        }

        private Task When(Action action)
        {
            lock (_waiting)
            {
                if (!IsComplete)
                {
                    _waiting.Add(action);
                    return this;
                }
            }
            Looper.MainLooper.Post(action);
            return this;
        }
    }

    internal sealed class DeviceTask : Task
    {
        internal static DeviceTask Done(Java.Lang.Object result = null, Java.Lang.Exception error = null)
        {
            var task = new DeviceTask();
            task.Complete(result, error);
            return task;
        }
    }
}

namespace Android.Gms.Extensions
{
    public static class TasksExtensions
    {
        public static System.Threading.Tasks.Task<TResult> AsAsync<TResult>(this Tasks.Task task) where TResult : class, IJavaObject
        {
            var source = new System.Threading.Tasks.TaskCompletionSource<TResult>();
            task.AddOnCompleteListener(null, new Listener(t =>
            {
                if (t.IsSuccessful) source.TrySetResult(t.Result as TResult);
                else source.TrySetException(t.Exception);
            }));
            return source.Task;
        }

        private sealed class Listener : Java.Lang.Object, Tasks.IOnCompleteListener
        {
            private readonly Action<Tasks.Task> _action;

            public Listener(Action<Tasks.Task> action) => _action = action;

            public void OnComplete(Tasks.Task task) => _action(task);
        }
    }
}

namespace Android.Gms.Common.Apis
{
    public static class CommonStatusCodes
    {
        public const int Success = 0;
        public const int ResolutionRequired = 6;
        public const int Timeout = 15;
    }

    /// <summary>Java's com.google.android.gms.common.api.Status.</summary>
    public class Statuses : Java.Lang.Object
    {
        public Statuses(int statusCode) => StatusCode = statusCode;

        public int StatusCode { get; }
        public Statuses Status => this;
        public bool IsSuccess => StatusCode == CommonStatusCodes.Success;
    }

    public class ApiException : Java.Lang.Exception
    {
        public ApiException(Statuses status) : base(status.StatusCode + ": ") => StatusCode = status.StatusCode;

        public int StatusCode { get; }
    }

    /// <summary>The location-settings failure that a system dialog can fix ("turn on location?").</summary>
    public class ResolvableApiException : ApiException
    {
        public const string ResolutionAction = "com.google.android.gms.location.settings.CHECK_SETTINGS";

        public ResolvableApiException(Statuses status) : base(status)
        {
        }

        /// <summary>
        /// This stub starts an activity with a plain intent carrying ResolutionAction. Play
        /// services instead launches the exception's pending intent through
        /// startIntentSenderForResult.
        /// </summary>
        public void StartResolutionForResult(Activity activity, int requestCode) =>
            activity.StartActivityForResult(new Intent(ResolutionAction), requestCode);
    }
}

namespace Android.Gms.Location
{
    using Android.Gms.Common.Apis;
    using Android.Gms.Tasks;

    public static class LocationServices
    {
        public static FusedLocationProviderClient GetFusedLocationProviderClient(Context context) => new FusedLocationProviderClient();

        public static SettingsClient GetSettingsClient(Context context) => new SettingsClient();
    }

    public class LocationRequest : Java.Lang.Object
    {
        public const int PriorityHighAccuracy = 100;

        public long Interval { get; private set; } = 3600000;
        public long FastestInterval { get; private set; } = 600000;
        public int Priority { get; private set; } = 102;

        public static LocationRequest Create() => new LocationRequest();

        public LocationRequest SetInterval(long millis)
        {
            Interval = millis;
            return this;
        }

        public LocationRequest SetFastestInterval(long millis)
        {
            FastestInterval = millis;
            return this;
        }

        public LocationRequest SetPriority(int priority)
        {
            Priority = priority;
            return this;
        }
    }

    public class LocationSettingsRequest : Java.Lang.Object
    {
        public IList<LocationRequest> Requests { get; } = new List<LocationRequest>();

        public sealed class Builder : Java.Lang.Object
        {
            private readonly LocationSettingsRequest _request = new LocationSettingsRequest();

            public Builder AddLocationRequest(LocationRequest request)
            {
                _request.Requests.Add(request);
                return this;
            }

            public LocationSettingsRequest Build() => _request;
        }
    }

    public sealed class LocationSettingsResponse : Java.Lang.Object
    {
    }

    public static class LocationSettingsStatusCodes
    {
        public const int SettingsChangeUnavailable = 8502;
    }

    public class LocationResult : Java.Lang.Object
    {
        public LocationResult(IList<Android.Locations.Location> locations) => Locations = locations;

        public IList<Android.Locations.Location> Locations { get; }
        public Android.Locations.Location LastLocation => Locations.LastOrDefault();
    }

    public class LocationCallback : Java.Lang.Object
    {
        public virtual void OnLocationResult(LocationResult result)
        {
        }
    }

    public interface IFusedLocationProviderClient : IJavaObject
    {
        Task RequestLocationUpdates(LocationRequest request, LocationCallback callback, Looper looper);
        Task RemoveLocationUpdates(LocationCallback callback);
    }

    public interface ISettingsClient : IJavaObject
    {
        Task CheckLocationSettings(LocationSettingsRequest request);
    }

    /// <summary>Reports each fix of AndroidDevice.SetLocation (and the last one at once) to the
    /// callbacks that asked for updates, on the main thread, while location is on.</summary>
    public class FusedLocationProviderClient : Java.Lang.Object, IFusedLocationProviderClient
    {
        private static readonly List<LocationCallback> Callbacks = new List<LocationCallback>();

        /// <summary>
        /// In this stub the request's interval, fastest interval and priority are ignored, and so
        /// is the looper argument. Fixes arrive at every AndroidDevice.SetLocation call and always
        /// on the main looper, whereas Play services throttles by the request and calls back on the
        /// given looper.
        /// </summary>
        public Task RequestLocationUpdates(LocationRequest request, LocationCallback callback, Looper looper)
        {
            lock (Callbacks)
            {
                if (!Callbacks.Contains(callback)) Callbacks.Add(callback);
            }
            var last = AndroidDevice.LastLocation;
            if (last != null && AndroidDevice.GpsEnabled) Deliver(callback, last);
            return DeviceTask.Done();
        }

        public Task RemoveLocationUpdates(LocationCallback callback)
        {
            lock (Callbacks) Callbacks.Remove(callback);
            return DeviceTask.Done();
        }

        internal static void Report(Android.Locations.Location fix)
        {
            if (!AndroidDevice.GpsEnabled) return;
            List<LocationCallback> callbacks;
            lock (Callbacks) callbacks = Callbacks.ToList();
            foreach (var callback in callbacks) Deliver(callback, fix);
        }

        private static void Deliver(LocationCallback callback, Android.Locations.Location fix) =>
            Looper.MainLooper.Post(() =>
            {
                bool active;
                lock (Callbacks) active = Callbacks.Contains(callback);
                if (active) callback.OnLocationResult(new LocationResult(new[] { fix }));
            });
    }

    /// <summary>The settings check passes with location on; with it off it fails with a resolvable error.</summary>
    public class SettingsClient : Java.Lang.Object, ISettingsClient
    {
        /// <summary>
        /// The request's contents play no part here; only whether location is on decides the
        /// result. Play services instead checks the settings that the added requests need.
        /// </summary>
        public Task CheckLocationSettings(LocationSettingsRequest request) => AndroidDevice.GpsEnabled
            ? DeviceTask.Done(new LocationSettingsResponse())
            : DeviceTask.Done(null, new ResolvableApiException(new Statuses(CommonStatusCodes.ResolutionRequired)));
    }
}

namespace Android.Gms.Auth.Api.Phone
{
    using Android.Gms.Tasks;

    public static class SmsRetriever
    {
        public const string ExtraConsentIntent = "com.google.android.gms.auth.api.phone.EXTRA_CONSENT_INTENT";
        public const string ExtraSmsMessage = "com.google.android.gms.auth.api.phone.EXTRA_SMS_MESSAGE";
        public const string ExtraStatus = "com.google.android.gms.auth.api.phone.EXTRA_STATUS";
        public const string SendPermission = "com.google.android.gms.auth.api.phone.permission.SEND";
        public const string SmsRetrievedAction = "com.google.android.gms.auth.api.phone.SMS_RETRIEVED";

        public static SmsRetrieverClient GetClient(Context context) => new SmsRetrieverClient();
    }

    /// <summary>Starts a session that waits for the next SMS (see AndroidDevice.ReceiveSms).</summary>
    public class SmsRetrieverClient : Java.Lang.Object
    {
        public Task StartSmsRetriever()
        {
            AndroidDevice.SmsRetrieverStarted = true;
            return DeviceTask.Done();
        }

        public Task StartSmsUserConsent(string senderPhoneNumber)
        {
            AndroidDevice.SmsConsentStarted = true;
            return DeviceTask.Done();
        }
    }
}

namespace Android.Gms.Maps.Model
{
    /// <summary>A native map marker image, named after the descriptor it was made from.</summary>
    public sealed class BitmapDescriptor : Java.Lang.Object
    {
        public BitmapDescriptor(string source) => Source = source;

        public string Source { get; }
    }
}
