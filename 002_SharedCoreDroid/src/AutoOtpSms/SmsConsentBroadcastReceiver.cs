/*
 * Receives the SMS Retriever broadcast. When the broadcast carries a success status, it launches
 * the consent intent it contains and asks for a result under request code
 * RequestCodeSetting.SmsOtp, which ListenToSmsAndroid matches in its result handler. Timeouts and
 * other status codes end handling without starting anything.
 */
using Android.App;
using Android.Content;
using Android.Gms.Auth.Api.Phone;
using Android.Gms.Common.Apis;
using Android.OS;
using Android.Runtime;
using Shared.Core.Log;
using Xamarin.Essentials;

namespace Shared.Core.Droid.AutoOtpSms
{
    [BroadcastReceiver(Enabled = true, Exported = true, Permission = SmsRetriever.SendPermission)]
    [IntentFilter(new[] { SmsRetriever.SmsRetrievedAction })]
    public class SmsConsentBroadcastReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            try
            {
                Logger.Debug("SmsConsentBroadcastReceiver OnReceive Action =>>>>>" + intent.Action);
                if (intent.Action != SmsRetriever.SmsRetrievedAction)
                    return;

                var extras = intent.Extras;
                // A missing extras bundle casts to null and ends handling here.
                var smsRetrieverStatus = (Statuses)extras?.Get(SmsRetriever.ExtraStatus);
                if (smsRetrieverStatus == null)
                    return;

                var status = smsRetrieverStatus.Status;
                switch (status.StatusCode)
                {
                    case CommonStatusCodes.Success:
                        {
                            var smsConsentIntent = (Intent)extras.GetParcelable(SmsRetriever.ExtraConsentIntent);
                            // The consent screen is started from Platform.CurrentActivity, and its
                            // result returns to that activity.
                            Platform.CurrentActivity.StartActivityForResult(smsConsentIntent,RequestCodeSetting.SmsOtp);
                        }
                        break;
                    case CommonStatusCodes.Timeout:
                        break;
                }
            }
            catch (System.Exception)
            {
            }
        }
    }
}
