// Stand-in for the phone API (Firebase bindings, not available here): app init, Cloud Messaging (a
// token kept in the app's files folder; messages come from AndroidDevice.ReceivePush) and Analytics
// (events kept in FirebaseAnalytics.Events).
using System;
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.Content;
using Android.OS;

namespace Firebase
{
    public sealed class FirebaseApp : Java.Lang.Object
    {
        private static FirebaseApp _instance;

        public static FirebaseApp InitializeApp(Context context) => _instance ??= new FirebaseApp();
    }
}

namespace Firebase.Messaging
{
    public sealed class FirebaseMessaging : Java.Lang.Object
    {
        public static FirebaseMessaging Instance { get; } = new FirebaseMessaging();

        /// <summary>The device's registration token: made once (then OnNewToken of the app's messaging
        /// services) and kept in fcm_token.txt in the app's files folder.</summary>
        public Android.Gms.Tasks.Task GetToken()
        {
            var path = Path.Combine(AndroidDevice.FilesDir, "fcm_token.txt");
            if (!File.Exists(path))
            {
                var token = "fcm-" + Guid.NewGuid().ToString("N");
                File.WriteAllText(path, token);
                foreach (var service in AndroidDevice.MessagingServices()) service.OnNewToken(token);
            }
            return Android.Gms.Tasks.DeviceTask.Done(new Java.Lang.String(File.ReadAllText(path).Trim()));
        }
    }

    public class FirebaseMessagingService : Service
    {
        public virtual void OnNewToken(string token)
        {
        }

        public virtual void OnMessageReceived(RemoteMessage message)
        {
        }
    }

    public sealed class RemoteMessage : Java.Lang.Object
    {
        private readonly Notification _notification;

        internal RemoteMessage(string title, string body, IDictionary<string, string> data)
        {
            Data = data;
            _notification = title == null && body == null ? null : new Notification(title, body);
        }

        public IDictionary<string, string> Data { get; }

        public Notification GetNotification() => _notification;

        public sealed class Notification : Java.Lang.Object
        {
            internal Notification(string title, string body)
            {
                Title = title;
                Body = body;
            }

            public string Title { get; }
            public string Body { get; }
        }
    }
}

namespace Firebase.Analytics
{
    public sealed class FirebaseAnalytics : Java.Lang.Object
    {
        private static readonly FirebaseAnalytics Instance = new FirebaseAnalytics();

        /// <summary>Every logged event (name and parameters) and user property, in order.</summary>
        public static List<string> Events { get; } = new List<string>();

        public static FirebaseAnalytics GetInstance(Context context) => Instance;

        public void SetUserProperty(string name, string value)
        {
            lock (Events) Events.Add($"user property {name}={value}");
        }

        public void LogEvent(string name, Bundle parameters)
        {
            var text = name;
            if (parameters != null)
                foreach (var key in parameters.KeySet()) text += $" {key}={parameters.Get(key)}";
            lock (Events) Events.Add(text);
        }
    }
}
