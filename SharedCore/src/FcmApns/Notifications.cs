using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Shared.Core.FcmApns
{
    public class NotificationEventArgs : EventArgs
    {
        public IDictionary<string, string> Data { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public bool IsForeground { get; set; }
    }

    /// <summary>The phone's notifications: one shown in the tray, and one the app gets while it runs.</summary>
    public interface INotificationManager
    {
        int PushNotification(NotificationEventArgs notificationEventArgs);

        void ReceiveNotification(NotificationEventArgs notificationEventArgs);
    }

    public interface IFirebaseNotification
    {
        Task<string> GetToken();
    }

    /// <summary>The platform's notification manager, and the notifications the app gets.</summary>
    public static class NotificationManager
    {
        public static INotificationManager Current => DependencyService.Get<INotificationManager>();

        /// <summary>A push message that came while the app runs: the tray shows it, as it does for the app in the background.</summary>
        public static void AddNotification(NotificationEventArgs notification) => Current?.PushNotification(notification);
    }
}
