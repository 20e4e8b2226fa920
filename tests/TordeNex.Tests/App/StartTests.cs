/*
 * Checks that the app boots into the load screen and that an activity result from Android reaches
 * the view model bound to the root page. The test swaps in a recording view model, starts an
 * external activity for a result, finishes it with an extra, and compares what was recorded.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Shared.Business.Components.LoadApp;
using Shared.Core.Droid;
using Shared.Core.MVVM;
using Xamarin.Forms;
using Xunit;

namespace TordeNex.Tests.App
{
    [Collection("App")]
    public class StartTests
    {
        private readonly AppFixture _app;

        public StartTests(AppFixture app) => _app = app;

        /// <summary>
        /// Records every OnActivityResult call in order, so the test can assert on exactly one
        /// call.
        /// </summary>
        private class RecordingViewModel : BaseViewModel
        {
            public readonly List<(int request, int result, Dictionary<string, object> data)> Results = new();

            public override void OnActivityResult(int requestCode, int resultCode, Dictionary<string, object> data = null) =>
                Results.Add((requestCode, resultCode, data));
        }

        [Fact]
        public void BootShowsLoadScreenAndHandsActivityResultsToItsViewModel()
        {
            AppFixture.Restart();
            var page = Assert.IsType<LoadScreenPage>(((NavigationPage)AppFixture.App.MainPage).RootPage);
            Assert.IsType<LoadScreenViewModel>(page.BindingContext);

            var viewModel = new RecordingViewModel();
            AndroidDevice.RunOnMain(() =>
            {
                // The binding context is swapped before the activity starts, so the result is
                // delivered to the recording view model.
                page.BindingContext = viewModel;
                BaseActivity.Current.StartActivityForResult(new Intent("android.speech.action.RECOGNIZE_SPEECH"), 5);
            });
            AppFixture.WaitFor(() => AndroidDevice.ExternalScreen != null);
            // The "query" extra is expected to arrive as the entry with that key in the data
            // dictionary.
            AndroidDevice.FinishExternal(Result.Ok, new Intent().PutExtra("query", "Ben Thanh"));
            AppFixture.WaitFor(() => viewModel.Results.Count == 1);

            var (request, result, data) = viewModel.Results.Single();
            Assert.Equal((5, (int)Result.Ok, "Ben Thanh"), (request, result, data["query"]?.ToString()));
        }
    }
}
