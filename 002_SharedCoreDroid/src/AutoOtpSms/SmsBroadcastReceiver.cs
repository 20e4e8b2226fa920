/*
 * Handles the broadcast that Play services sends once the SMS Retriever started by
 * StartSmsRetriever ends. OnReceive checks the action and status, and keeps only texts that
 * contain a listed keyword. It takes the first run of digits from the text and sends it to
 * "ReceivedOTP" subscribers, with the code string itself as the sender.
 */
using Android.App;
using Android.Content;
using Android.Gms.Auth.Api.Phone;
using Android.Gms.Common.Apis;
using Android.OS;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace Shared.Core.Droid.AutoOtpSms
{
    /// <summary>
    /// Only senders that hold the SMS Retriever send permission can deliver this broadcast to the
    /// receiver.
    /// </summary>
    [BroadcastReceiver(Enabled = true, Exported = true, Permission = SmsRetriever.SendPermission)]
    [IntentFilter(new[] {SmsRetriever.SmsRetrievedAction})]
    public class SmsBroadcastReceiver : BroadcastReceiver
    {
        private static readonly string[] OtpMessageBodyKeywordSet = {"TAXISERVICE"};

        public override void OnReceive(Context context, Intent intent)
        {
            try
            {
                if (intent.Action != SmsRetriever.SmsRetrievedAction)
                {
                    return;
                }

                var extras = intent.Extras;
                if (extras == null)
                {
                    return;
                }
                var status = (Statuses) extras.Get(SmsRetriever.ExtraStatus);

                switch (status.StatusCode)
                {
                    case CommonStatusCodes.Success:
                        string message = (string) extras.Get(SmsRetriever.ExtraSmsMessage);
                        Log.Logger.Debug("message received");

                        // Only messages containing a listed keyword are treated as codes, and the
                        // match is case-sensitive. A User Consent broadcast carries no text.
                        var isContained = message != null && OtpMessageBodyKeywordSet.Any(k => message.Contains(k));
                        if (!isContained)
                        {
                            return;
                        }

                        string extractNumberMessage = ExtractNumber(message);

                        // Subscribers must use string as the sender type and read the code from
                        // the sender argument.
                        MessagingCenter.Send<string>(extractNumberMessage, "ReceivedOTP");
                        break;
                    // The retriever's wait ended without a matching SMS, so nothing is sent and
                    // subscribers get no code.
                    case CommonStatusCodes.Timeout:
                        break;
                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;
            }
        }
        
        // Returns only the first run of digits, so "TAXISERVICE code 4821, ref 77" yields "4821".
        // Text with no digits gives an empty string.
        private static string ExtractNumber(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return "";
            }
            var pattern = @"\d+";
            var match = Regex.Match(text, pattern);
            return match.Value;
        }
    }
}
