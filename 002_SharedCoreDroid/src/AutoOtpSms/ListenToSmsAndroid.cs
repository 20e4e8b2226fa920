/*
 * Listens for a one-time SMS through the Play Services SMS User Consent flow and hands its text to
 * a callback supplied by the caller. RegisterSmsUserConsentApi stores the callback, adds this
 * object to the activity-result listeners and registers SmsConsentBroadcastReceiver. The receiver
 * launches the consent screen under request code SmsOtp, and the screen's result comes back
 * through OnActivityResult, which invokes the callback. UnregisterSmsUserConsentApi undoes the
 * registration.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Gms.Auth.Api.Phone;
using Shared.Core.Dependency;
using Shared.Core.Extender;
using Shared.Core.Interface;
using Xamarin.Essentials;

[assembly: Xamarin.Forms.Dependency(typeof(Shared.Core.Droid.AutoOtpSms.ListenToSmsAndroid))]

namespace Shared.Core.Droid.AutoOtpSms
{
    public class ListenToSmsAndroid : IListenToSmsRetriever, IActivityResultAndroid
    {
        SmsConsentBroadcastReceiver _receiver;
        System.Action<bool, string> _actionCallback;

        public void RegisterSmsUserConsentApi(System.Action<bool, string> action)
        {
            // Clears any earlier registration first, so repeated calls do not stack receivers or
            // callbacks.
            UnregisterSmsUserConsentApi();
            _actionCallback = action;
            BaseActivity.Current.AddOnActivityResultListener(GetType().ToString(), this);
            var intentFilter = new Android.Content.IntentFilter(SmsRetriever.SmsRetrievedAction);
            _receiver = new SmsConsentBroadcastReceiver();
            // Only broadcasters holding the SMS Retriever send permission can reach this receiver.
            BaseActivity.Current.RegisterReceiver(_receiver, intentFilter, SmsRetriever.SendPermission, null);
            // Starts listening with no sender filter.
            SmsRetriever.GetClient(BaseActivity.Current).StartSmsUserConsent(null);
        }

        public void UnregisterSmsUserConsentApi()
        {
            BaseActivity.Current.RemoveOnActivityResultListener(GetType().ToString());
            _actionCallback = null;
            if (_receiver == null)
            {
                return;
            }
            BaseActivity.Current.UnregisterReceiver(_receiver);
            _receiver = null;
        }

        public void OnActivityResult(int requestCode, int resultCode, Dictionary<string, object> data = null)
        {
            // Results with other request codes belong to other listeners. Result codes other than
            // Ok and Canceled produce no callback.
            if (requestCode != RequestCodeSetting.SmsOtp)
            {
                return;
            }
            if (resultCode == (int)Result.Ok)
            {
                // The message is null when no data came back.
                var message = data?.TryGet(SmsRetriever.ExtraSmsMessage).ToString();
                _actionCallback?.Invoke(true, message);
            }
            else if (resultCode == (int)Result.Canceled)
            {
                _actionCallback?.Invoke(false, string.Empty);
            }
        }
    }
}
