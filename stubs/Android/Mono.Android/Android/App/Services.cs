// Stand-in for the phone API (Mono.Android, not available here): Android.App system services and
// notifications. Posted notifications are kept in AndroidDevice.Notifications.
using System;
using System.Collections.Generic;
using Android.Content;

namespace Android.App
{
    public sealed class ActivityManager : Java.Lang.Object
    {
        internal static readonly ActivityManager Instance = new ActivityManager();

        public void GetMemoryInfo(MemoryInfo outInfo) => outInfo.TotalMem = AndroidDevice.TotalMemory;

        /// <summary>
        /// Only writes the package name to standard error, unlike Android, which asks the system to
        /// kill that package's background processes.
        /// </summary>
        public void KillBackgroundProcesses(string packageName) => Console.Error.WriteLine("[device] kill background processes of " + packageName);

        public sealed class MemoryInfo : Java.Lang.Object
        {
            public long TotalMem { get; set; }
        }
    }

    [Flags]
    public enum PendingIntentFlags
    {
        UpdateCurrent = 0x08000000,
        Immutable = 0x04000000
    }

    /// <summary>An intent kept for later: a notification tap sends it. One per request code and activity type.</summary>
    public sealed class PendingIntent : Java.Lang.Object
    {
        private static readonly Dictionary<(int, Type), PendingIntent> Kept = new Dictionary<(int, Type), PendingIntent>();

        private PendingIntent(Intent intent) => Intent = intent;

        public Intent Intent { get; private set; }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            lock (Kept)
            {
                // Matches a kept PendingIntent by request code and activity type only, whereas
                // Android also compares action, data, type and categories; Immutable is ignored,
                // and UpdateCurrent swaps in the whole new intent where Android replaces only its
                // extras.
                var key = (requestCode, intent.ComponentType);
                if (!Kept.TryGetValue(key, out var pending)) Kept[key] = pending = new PendingIntent(intent);
                else if (flags.HasFlag(PendingIntentFlags.UpdateCurrent)) pending.Intent = intent;
                return pending;
            }
        }

        public void Send() => AndroidDevice.StartActivity(null, Intent, -1);
    }

    public enum NotificationImportance
    {
        Default = 3,
        High = 4
    }

    [Flags]
    public enum NotificationDefaults
    {
        Sound = 1,
        Vibrate = 2,
        Lights = 4
    }

    public sealed class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, Java.Lang.ICharSequence name, NotificationImportance importance)
        {
            Id = id;
            Name = name?.ToString();
            Importance = importance;
        }

        public string Id { get; }
        public string Name { get; }
        public NotificationImportance Importance { get; }
        public string Description { get; set; }
    }

    /// <summary>A notification in the phone's tray.</summary>
    public sealed class Notification : Java.Lang.Object
    {
        public int Id { get; internal set; }
        public string ChannelId { get; internal set; }
        public string Title { get; internal set; }
        public string Text { get; internal set; }
        public int SmallIcon { get; internal set; }
        public bool AutoCancel { get; internal set; }
        public PendingIntent ContentIntent { get; internal set; }

        public override string ToString() => $"{Title}: {Text}";
    }

    public sealed class NotificationManager : Java.Lang.Object
    {
        internal static readonly NotificationManager Instance = new NotificationManager();
        private readonly Dictionary<string, NotificationChannel> _channels = new Dictionary<string, NotificationChannel>();

        public void CreateNotificationChannel(NotificationChannel channel)
        {
            lock (_channels) _channels[channel.Id] = channel;
        }

        /// <summary>From Android 8 a notification whose channel was not created is not posted.</summary>
        public void Notify(int id, Notification notification)
        {
            lock (_channels)
                if ((int)OS.Build.VERSION.SdkInt >= 26 && (notification.ChannelId == null || !_channels.ContainsKey(notification.ChannelId))) return;
            notification.Id = id;
            AndroidDevice.PostNotification(notification);
        }

        public void Cancel(int id) => AndroidDevice.CancelNotification(id);
    }
}
