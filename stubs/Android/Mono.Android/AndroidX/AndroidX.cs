// Stand-in for the phone API (AndroidX bindings, not available here): AppCompatActivity, the
// notification builder and the permission helpers.
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : Activity
    {
    }
}

namespace AndroidX.Core.App
{
    public static class ActivityCompat
    {
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode) =>
            activity.RequestPermissions(permissions, requestCode);
    }

    public static class NotificationCompat
    {
        public sealed class Builder : Java.Lang.Object
        {
            private readonly Notification _notification = new Notification();

            public Builder(Context context)
            {
            }

            public Builder(Context context, string channelId) => _notification.ChannelId = channelId;

            public Builder SetContentIntent(PendingIntent intent) => Set(() => _notification.ContentIntent = intent);
            public Builder SetContentTitle(string title) => Set(() => _notification.Title = title);
            public Builder SetContentText(string text) => Set(() => _notification.Text = text);
            public Builder SetSmallIcon(int icon) => Set(() => _notification.SmallIcon = icon);
            /// <summary>
            /// SetOngoing, SetLargeIcon and SetDefaults return the builder without recording their
            /// value, unlike AndroidX, which stores them in the notification.
            /// </summary>
            public Builder SetOngoing(bool ongoing) => this;
            public Builder SetLargeIcon(Bitmap icon) => this;
            public Builder SetAutoCancel(bool autoCancel) => Set(() => _notification.AutoCancel = autoCancel);
            public Builder SetDefaults(int defaults) => this;

            public Notification Build() => _notification;

            private Builder Set(System.Action set)
            {
                set();
                return this;
            }
        }
    }
}

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        public static Permission CheckSelfPermission(Context context, string permission) => context.CheckSelfPermission(permission);
    }
}
