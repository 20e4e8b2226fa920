/*
 * Supplies the Firebase Cloud Messaging token and caches it in CoreStore.Current.TokenFirebase;
 * the constructor initializes the Firebase app from the application context before any token
 * request.
 */
using System.Threading.Tasks;
using Android.Gms.Extensions;
using Firebase;
using Firebase.Messaging;
using Shared.Core.FcmApns;
using Shared.Core.Log;
using Xamarin.Essentials;

[assembly: Xamarin.Forms.Dependency(typeof(Shared.Core.Droid.FcmApns.FirebaseNotificationAndroid))]

namespace Shared.Core.Droid.FcmApns
{
    public class FirebaseNotificationAndroid : IFirebaseNotification
    {
        public FirebaseNotificationAndroid()
        {
            FirebaseApp.InitializeApp(Platform.AppContext);
        }

        /// <summary>
        /// Fetches from Firebase only while the cached token is blank. On failure it logs and
        /// returns the still-blank cached value, so callers may get null or whitespace.
        /// </summary>
        public async Task<string> GetToken()
        {
            if (string.IsNullOrWhiteSpace(CoreStore.Current.TokenFirebase))
            {
                try
                {
                    var token = await FirebaseMessaging.Instance.GetToken().AsAsync<Java.Lang.String>();
                    CoreStore.Current.TokenFirebase = token.ToString();
                }
                catch (System.Exception e)
                {
                    Logger.WriteFile("FirebaseMessageAndroid GetToken Exception", e.Message);
                }
            }

            return CoreStore.Current.TokenFirebase;
        }
    }
}
