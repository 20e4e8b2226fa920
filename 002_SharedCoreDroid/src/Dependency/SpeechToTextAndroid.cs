/*
 * Runs the system speech recognizer and hands the recognized text to Callback. StartSpeechToText
 * first signals Close, registers this object for activity results and launches the recognizer
 * under request code VoiceRecognizer. OnActivityResult then turns the returned data into a Success
 * callback. An Error is reported at once when no recognizer activity exists.
 */
using System;
using Xamarin.Forms;
using Android.Speech;
using System.Collections.Generic;
using Shared.Core.Dependency;
using Shared.Core.Extender;
using Shared.Core.Interface;
using Syncfusion.DataSource.Extensions;
using Shared.Core.Log;

[assembly: Xamarin.Forms.Dependency(typeof(Shared.Core.Droid.Dependency.SpeechToTextAndroid))]

namespace Shared.Core.Droid.Dependency
{
    public class SpeechToTextAndroid : ISpeechToText, IActivityResultAndroid
    {
        public void StartSpeechToText()
        {
            StartRecordingAndRecognizing();
        }

        /// <summary>
        /// Set this before starting. Every invocation is null-safe, so results are dropped when no
        /// callback is set.
        /// </summary>
        public Action<CallbackStatus, string> Callback { get; set; }


        void StartRecordingAndRecognizing()
        {
            // Close is raised with null text before the new session starts.
            Callback?.Invoke(CallbackStatus.Close, null);
            try
            {
                Logger.Debug("Speech:rq code: 1");

                BaseActivity.Current.AddOnActivityResultListener(GetType().ToString(), this);

                var voiceIntent = new Android.Content.Intent(RecognizerIntent.ActionRecognizeSpeech);
                // Requests utterances of at least 5000 ms and a single result, in the vi_VN
                // language.
                voiceIntent.PutExtra(RecognizerIntent.ExtraSpeechInputMinimumLengthMillis, 5000);
                voiceIntent.PutExtra(RecognizerIntent.ExtraMaxResults, 1);
                voiceIntent.PutExtra(RecognizerIntent.ExtraLanguage, "vi_VN");
                BaseActivity.Current.StartActivityForResult(voiceIntent, RequestCodeSetting.VoiceRecognizer);

                Logger.Debug("Speech:rq code: 2");
            }
            catch (Android.Content.ActivityNotFoundException)
            {
                Logger.Debug("Speech:rq code: 3");

                Callback?.Invoke(CallbackStatus.Error, null);
            }
        }

        public void OnActivityResult(int requestCode, int resultCode, Dictionary<string, object> data = null)
        {
            Logger.Debug("Speech:rq code:", requestCode);
            Logger.Debug("Speech:RequestCodeSetting.VoiceRecognizer:", RequestCodeSetting.VoiceRecognizer);
            // Results for other request codes are ignored.
            if (requestCode != RequestCodeSetting.VoiceRecognizer)
            {
                return;
            }

            Logger.Debug("Speech:rs code:", resultCode);

            switch (resultCode)
            {
                case (int)Android.App.Result.Ok:
                {
                    data?.ForEach(pair => { Logger.Debug($"Speech:StartRecordingAndRecognizing:{pair.Key}{pair.Value}"); });
                    if (data == null)
                    {
                        Logger.Debug($"Speech:StartRecordingAndRecognizing:data null");
                    }

                    // Text is read from the query key. It is null when data is null or when the
                    // lookup gives null.
                    var query = data?.TryGet("query")?.ToString();
                    Callback?.Invoke(CallbackStatus.Success, query);
                }
                    break;
                // A cancel is also reported as Success, with empty text, so callers see it the
                // same as an empty recognition. Other result codes raise nothing.
                case (int)Android.App.Result.Canceled:
                {
                    data?.ForEach(pair => Logger.Debug($"Speech:StartRecordingAndRecognizing:{pair.Key}{pair.Value}"));
                    if (data == null)
                    {
                        Logger.Debug($"Speech:StartRecordingAndRecognizing canceled:data null");
                    }

                    Callback?.Invoke(CallbackStatus.Success, string.Empty);
                    break;
                }
            }
        }
    }
}
