/*
 * Receives Firebase messages through an Android service and shows local notifications through a
 * channel-based notification manager. The service stores refreshed tokens in
 * CoreStore.Current.TokenFirebase. It turns each message that has a notification payload into
 * NotificationEventArgs, passes them to the shared NotificationManager's AddNotification, and then
 * to its Current instance. NotificationManagerAndroid posts notifications with increasing ids,
 * each of which opens the current activity with the message data as intent extras. It raises
 * NotificationReceived when ReceiveNotification is called.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using AndroidX.Core.App;
using Firebase.Messaging;
using Shared.Core.FcmApns;
using Shared.Core.Log;
using Xamarin.Essentials;
using Xamarin.Forms;
using Application = Android.App.Application;

[assembly: Xamarin.Forms.Dependency(typeof(Shared.Core.Droid.FcmApns.NotificationManagerAndroid))]

namespace Shared.Core.Droid.FcmApns
{
    /// <summary>
    /// The Service attribute and this intent filter register the class so that Firebase delivers
    /// token and message events to it.
    /// </summary>
    [Service]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class MyFirebaseMessagingService : FirebaseMessagingService
    {
        public override void OnNewToken(string p0)
        {
            CoreStore.Current.TokenFirebase = p0;
            Logger.Debug($"OnNewToken CoreStore.Current.TokenFirebase===", CoreStore.Current.TokenFirebase);
        }

        // Messages without a notification part, such as data-only pushes, are dropped here; every
        // forwarded message is marked IsForeground.
        public override void OnMessageReceived(RemoteMessage message)
        {
            if (message == null)
            {
                return;
            }

            var data = message.Data;

            var notification = message.GetNotification();
            if (notification == null)
            {
                return;
            }

            var e = new NotificationEventArgs
            {
                Data = data,
                Title = notification.Title,
                Message = notification.Body,
                IsForeground = true
            };
            Shared.Core.FcmApns.NotificationManager.AddNotification(e);
            Shared.Core.FcmApns.NotificationManager.Current.ReceiveNotification(e);
        }
    }

    public class NotificationManagerAndroid : INotificationManager
    {
        private const string ChannelName = "RalririxCustomer";
        private const string ChannelDescription = "Kênh thông báo cho ứng dụng khách hàng.";
        /// <summary>
        /// Derived from the package name; for example, "com.sample.app" gives
        /// "com.sample.app.channel".
        /// </summary>
        private static string ChannelId => AppInfo.PackageName + ".channel";
        private const int PendingIntentId = 0;
        private bool _channelInitialized;
        private Android.App.NotificationManager _manager;

        /// <summary>
        /// Starts at -1 so the first posted notification gets id 0, and later ones get 1, 2 and so
        /// on.
        /// </summary>
        private int _messageId = -1;

        public void Initialize()
        {
            CreateNotificationChannel();
        }

        /// <summary>
        /// Creates the channel lazily if Initialize was not called, which also sets _manager before
        /// Notify uses it.
        /// </summary>
        public int PushNotification(NotificationEventArgs notificationEventArgs)
        {
            if (!_channelInitialized)
            {
                CreateNotificationChannel();
            }
            _messageId++;

            // The tap intent targets the current activity's type. ClearTop brings an existing
            // instance forward by clearing the activities above it, instead of stacking a new one.
            var intent = new Intent(Application.Context, Platform.CurrentActivity.GetType());
            intent.AddFlags(ActivityFlags.ClearTop);

            var data = notificationEventArgs.Data;
            if (data != null && data.Count > 0)
            {
                foreach (var keyValuePair in data)
                {
                    intent.PutExtra(keyValuePair.Key, keyValuePair.Value);
                }
            }

            // Each notification's own request code keeps its own PendingIntent, with its push's
            // extras.
            var pendingIntent = PendingIntent.GetActivity(Application.Context, PendingIntentId + _messageId, intent, PendingIntentFlags.UpdateCurrent);

            var builder = new NotificationCompat.Builder(Application.Context, ChannelId)
                .SetContentIntent(pendingIntent)
                .SetContentTitle(notificationEventArgs.Title)
                .SetContentText(notificationEventArgs.Message)
                .SetSmallIcon(Resource.Drawable.ic_notify)
                .SetOngoing(false)
                .SetLargeIcon(BitmapFactory.DecodeResource(Application.Context.Resources, Resource.Drawable.ic_notify))
                .SetAutoCancel(true)
                .SetDefaults((int)(NotificationDefaults.Sound | NotificationDefaults.Vibrate));

            var notification = builder.Build();
            // Posting under a new _messageId on each call means notifications do not replace one
            // another.
            _manager.Notify(_messageId, notification);

            return _messageId;
        }

        public void ReceiveNotification(NotificationEventArgs notificationEventArgs)
        {
            // Raised with a null sender; handlers read the payload from the event args.
            NotificationReceived?.Invoke(null, notificationEventArgs);
        }

        /// <summary>
        /// Fetches the system manager on every Android version but creates the channel only from
        /// Android 8.0 (O), where channels exist. Creating a channel whose id already exists does
        /// not add a duplicate.
        /// </summary>
        private void CreateNotificationChannel()
        {
            _manager = (Android.App.NotificationManager)Application.Context.GetSystemService(Context.NotificationService);
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                var name = new Java.Lang.String(ChannelName);
                var channel = new NotificationChannel(ChannelId, name, NotificationImportance.Default)
                {
                    Description = ChannelDescription
                };
                _manager.CreateNotificationChannel(channel);
            }
            _channelInitialized = true;
        }

        public event EventHandler NotificationReceived;
    }
}
