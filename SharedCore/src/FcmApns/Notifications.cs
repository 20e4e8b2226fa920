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

    /// <summary>Shows notifications on the phone and raises NotificationReceived for those the app gets.</summary>
    public interface INotificationManager
    {
        event EventHandler NotificationReceived;

        void Initialize();

        int PushNotification(NotificationEventArgs notificationEventArgs);

        void ReceiveNotification(NotificationEventArgs notificationEventArgs);
    }

    public interface IFirebaseNotification
    {
        Task<string> GetToken();
    }

    /// <summary>The notifications received while the app runs, and the platform's notification manager.</summary>
    public static class NotificationManager
    {
        private static readonly List<NotificationEventArgs> Received = new List<NotificationEventArgs>();

        public static INotificationManager Current => DependencyService.Get<INotificationManager>();

        public static IReadOnlyList<NotificationEventArgs> Notifications
        {
            get
            {
                lock (Received) return Received.ToArray();
            }
        }

        public static void AddNotification(NotificationEventArgs notification)
        {
            lock (Received) Received.Add(notification);
        }
    }
}
