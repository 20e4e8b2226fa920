/*
 * Hands the recognizer a callback and starts it. A successful result is written into the view
 * model's search box and searched the same way as typed text.
 */
using Shared.Core.Dependency;
using Xamarin.Forms;

namespace Shared.Business.Components.Search
{
    /// <summary>The search box's microphone: what the recognizer hears becomes the search text and is searched.</summary>
    public class SpeechToTextProcess
    {
        private readonly AutoCompleteViewModel _viewModel;

        public SpeechToTextProcess(AutoCompleteViewModel viewModel)
        {
            _viewModel = viewModel;
        }

        public void StartSpeechToText()
        {
            var speech = DependencyService.Get<ISpeechToText>();
            speech.Callback = OnSpeech;
            speech.StartSpeechToText();
        }

        private void OnSpeech(CallbackStatus status, string text)
        {
            // Close changes nothing; every other status re-enables the microphone icon, but only
            // Success with non-blank text runs a search.
            if (status == CallbackStatus.Close) return;
            _viewModel.MicrophoneIcon.IsEnable = true;
            if (status != CallbackStatus.Success || string.IsNullOrWhiteSpace(text)) return;
            _viewModel.SearchText.Text = text;
            _viewModel.OnTextChange(text);
        }
    }
}
