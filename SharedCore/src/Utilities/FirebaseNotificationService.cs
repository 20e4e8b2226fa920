using System;
using System.Threading.Tasks;
using Shared.Core.FcmApns;
using Shared.Core.Log;
using Xamarin.Forms;

namespace Shared.Core.Utilities
{
    /// <summary>The push (Firebase) token, through the platform's IFirebaseNotification.</summary>
    public static class FirebaseNotificationService
    {
        /// <summary>The device's push token; null when there is no push service or it fails.</summary>
        public static async Task<string> GetToken()
        {
            var firebase = DependencyService.Get<IFirebaseNotification>();
            if (firebase == null) return null;
            try
            {
                return await firebase.GetToken();
            }
            catch (Exception e)
            {
                Logger.Debug(nameof(GetToken), null, e);
                return null;
            }
        }
    }
}
