// Stand-in for the phone API (Mono.Android, not available here): Android.Locations. Location on/off
// comes from AndroidDevice.SetGps; status listeners hear of changes on the main thread.
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Runtime;
using Java.Util.Concurrent;

namespace Android.Locations
{
    public class Location : Java.Lang.Object
    {
        public Location(string provider) => Provider = provider;

        public string Provider { get; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Altitude { get; set; }
        public float Accuracy { get; set; }
        public float Speed { get; set; }

        /// <summary>Fix time, in ms since 1970 (UTC).</summary>
        public long Time { get; set; }
    }

    public enum GpsEvent
    {
        Started = 1,
        Stopped = 2,
        FirstFix = 3,
        SatelliteStatus = 4
    }

    public sealed class GpsStatus : Java.Lang.Object
    {
        public interface IListener : IJavaObject
        {
            void OnGpsStatusChanged(GpsEvent e);
        }
    }

    public sealed class GnssStatus : Java.Lang.Object
    {
        public abstract class Callback : Java.Lang.Object
        {
            public virtual void OnStarted()
            {
            }

            public virtual void OnStopped()
            {
            }
        }
    }

    public sealed class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";
        public const string NetworkProvider = "network";

        internal static readonly LocationManager Instance = new LocationManager();
        private readonly List<GpsStatus.IListener> _listeners = new List<GpsStatus.IListener>();
        private readonly List<GnssStatus.Callback> _callbacks = new List<GnssStatus.Callback>();

        public bool IsLocationEnabled => AndroidDevice.GpsEnabled;

        public bool IsProviderEnabled(string provider) => AndroidDevice.GpsEnabled && (provider == GpsProvider || provider == NetworkProvider);

        public bool AddGpsStatusListener(GpsStatus.IListener listener)
        {
            lock (_listeners) _listeners.Add(listener);
            if (AndroidDevice.GpsEnabled) Looper.MainLooper.Post(() => listener.OnGpsStatusChanged(GpsEvent.Started));
            return true;
        }

        public void RemoveGpsStatusListener(GpsStatus.IListener listener)
        {
            lock (_listeners) _listeners.Remove(listener);
        }

        public bool RegisterGnssStatusCallback(GnssStatus.Callback callback) => RegisterGnssStatusCallback(null, callback);

        /// <summary>
        /// The executor is ignored and callbacks always run on the main looper, whereas Android
        /// runs them on the given executor.
        /// </summary>
        public bool RegisterGnssStatusCallback(IExecutor executor, GnssStatus.Callback callback)
        {
            lock (_callbacks) _callbacks.Add(callback);
            if (AndroidDevice.GpsEnabled) Looper.MainLooper.Post(callback.OnStarted);
            return true;
        }

        public void UnregisterGnssStatusCallback(GnssStatus.Callback callback)
        {
            lock (_callbacks) _callbacks.Remove(callback);
        }

        internal void ReportGps(bool enabled)
        {
            List<GpsStatus.IListener> listeners;
            List<GnssStatus.Callback> callbacks;
            lock (_listeners) listeners = _listeners.ToList();
            lock (_callbacks) callbacks = _callbacks.ToList();
            Looper.MainLooper.Post(() =>
            {
                // Only Started and Stopped are ever sent here. Android also reports FirstFix and
                // SatelliteStatus events while GPS runs.
                foreach (var l in listeners) l.OnGpsStatusChanged(enabled ? GpsEvent.Started : GpsEvent.Stopped);
                foreach (var c in callbacks)
                {
                    if (enabled) c.OnStarted();
                    else c.OnStopped();
                }
            });
        }
    }
}
