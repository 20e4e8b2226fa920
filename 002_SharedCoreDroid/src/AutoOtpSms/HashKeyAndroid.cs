/*
 * Provides the Android IHashService, which the assembly attribute registers with the Xamarin.Forms
 * dependency service. Starting the receiver computes the app hash key only to log it, then starts
 * the Play services SMS Retriever.
 */
using Android.Content;
using Android.Gms.Auth.Api.Phone;
using Shared.Core.Dependency;
using Shared.Core.Droid.AutoOtpSms;
using Shared.Core.Log;
using Xamarin.Essentials;

[assembly: Xamarin.Forms.Dependency(typeof(Shared.Core.Droid.AutoOtpSms.HashKeyAndroid))]

namespace Shared.Core.Droid.AutoOtpSms
{
    public class HashKeyAndroid : IHashService
    {
        private string GenerateHashKey()
        {
            return new AppHashKeyHelper().GetAppHashKey(Xamarin.Essentials.Platform.AppContext);
        }

        public void StartSmsRetrieverReceiver()
        {
            var appHashKey = GenerateHashKey();
            Logger.Debug("hashKey = " + appHashKey);
            SmsRetrieverClient client =
                SmsRetriever.GetClient(Xamarin.Essentials.Platform.AppContext);
            // The result arrives as an SMS Retriever broadcast, which SmsBroadcastReceiver
            // handles.
            client.StartSmsRetriever();
        }
    }
}
