/*
 * Forwards analytics user properties and events to the Firebase Analytics instance obtained from
 * the current activity when the class is constructed.
 */
using System.Collections.Generic;
using Android.OS;
using Firebase.Analytics;
using Shared.Core.FirebaseService;
using Xamarin.Essentials;

[assembly: Xamarin.Forms.Dependency(typeof(Shared.Core.Droid.FirebaseService.FirebaseAnalyticsAndroid))]

namespace Shared.Core.Droid.FirebaseService
{
    public class FirebaseAnalyticsAndroid : IFirebaseAnalytics
    {
        private readonly FirebaseAnalytics _firebaseAnalytics;

        public FirebaseAnalyticsAndroid()
        {
            _firebaseAnalytics = FirebaseAnalytics.GetInstance(Platform.CurrentActivity);
        }

        public void SetUserProperty(string key, string value)
        {
            _firebaseAnalytics.SetUserProperty(key, value);
        }

        public void SendEvent(string eventId)
        {
            _firebaseAnalytics.LogEvent(eventId, null);
        }

        /// <summary>
        /// The single value goes into the bundle under the event id itself; for example,
        /// SendEvent("login", "email") logs event login with parameter login = email.
        /// </summary>
        public void SendEvent(string eventId, string value)
        {
            var bundle = new Bundle();
            bundle.PutString(eventId, value);

            _firebaseAnalytics.LogEvent(eventId, bundle);
        }

        public void SendEvent(string eventId, IDictionary<string, string> data)
        {
            // A null or empty dictionary logs the event with no parameters rather than with an
            // empty bundle; otherwise each pair becomes a string parameter.
            if (data == null || data.Count == 0)
            {
                SendEvent(eventId);
                return;
            }

            var bundle = new Bundle();
            foreach (var keyValuePair in data)
            {
                bundle.PutString(keyValuePair.Key, keyValuePair.Value);
            }

            _firebaseAnalytics.LogEvent(eventId, bundle);
        }
    }
}
