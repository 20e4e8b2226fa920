/*
 * Turns the extras of a launch or tap intent into NotificationEventArgs. When the app is running,
 * they are delivered at once through the registered INotificationManager; otherwise they are
 * stored in CoreStore.Current.NotificationEventArgs for later.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Shared.Core.FcmApns;
using Shared.Core.Log;
using Xamarin.Forms;
using Exception = System.Exception;

namespace Shared.Core.Droid.FcmApns
{
    public static class NotificationManagerUtils
    {
        /// <summary>
        /// With null extras, the args stay empty but non-null. With an empty extras bundle,
        /// CreateClickNotification returns null, and that null is delivered or stored.
        /// </summary>
        public static void CreateNotificationFromIntent(Intent intent, bool isRunApp)
        {
            var notificationEventArgs = new NotificationEventArgs();
            if (intent?.Extras != null)
            {
                notificationEventArgs = CreateClickNotification(intent.Extras);
            }

            if (isRunApp)
            {
                DependencyService.Get<INotificationManager>().ReceiveNotification(notificationEventArgs);
            }
            else
            {
                CoreStore.Current.NotificationEventArgs = notificationEventArgs;
            }
        }

        public static NotificationEventArgs CreateClickNotification(Bundle b)
        {
            var keySets = b?.KeySet();
            Logger.Debug("BaseActivity ProcessClickNotification ====================" + (keySets != null && keySets.Count > 0));
            if (keySets != null && keySets.Count > 0)
            {
                var d = new Dictionary<string, string>();
                foreach (var key in keySets)
                {
                    // Each value is stored through ToString, and a null value stays null.
                    d.Add(key, b.Get(key)?.ToString());
                    Logger.Debug("BaseActivity ProcessClickNotification", $"{key} = {b.Get(key)}");
                }

                b.Clear();
                return new NotificationEventArgs{ Data = d };
            }

            return null;
        }
    }
}
