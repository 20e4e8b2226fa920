using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Shared.Business.Components.LoadApp;
using Shared.Core.Droid;
using Shared.Core.MVVM;
using TordeNex.AndroidHost;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace TordeNex.Tests.App
{
    public class StartTests
    {
        private class RecordingViewModel : BaseViewModel
        {
            public readonly List<(int request, int result, Dictionary<string, object> data)> Results = new();

            public override void OnActivityResult(int requestCode, int resultCode, Dictionary<string, object> data = null) =>
                Results.Add((requestCode, resultCode, data));
        }

        private static void WaitFor(Func<bool> condition)
        {
            for (var i = 0; i < 100 && !condition(); i++) Thread.Sleep(100);
            Assert.True(condition());
        }

        [Fact]
        public void BootShowsLoadScreenAndHandsActivityResultsToItsViewModel()
        {
            var launcher = new Launcher(TextWriter.Null);
            launcher.Start();
            WaitFor(() => FormsAppCompatActivity.CurrentApplication != null);
            AndroidDevice.WaitForIdle();
            launcher.Stop();

            var app = Assert.IsType<TordeNex.App>(FormsAppCompatActivity.CurrentApplication);
            var page = Assert.IsType<LoadScreenPage>(((NavigationPage)app.MainPage).CurrentPage);
            Assert.Contains("LoadScreenPage", launcher.Screen());

            var viewModel = new RecordingViewModel();
            AndroidDevice.RunOnMain(() =>
            {
                page.BindingContext = viewModel;
                BaseActivity.Current.StartActivityForResult(new Intent("android.speech.action.RECOGNIZE_SPEECH"), 7);
            });
            WaitFor(() => AndroidDevice.ExternalScreen != null);
            AndroidDevice.FinishExternal(Result.Ok, new Intent().PutExtra("query", "Ben Thanh"));
            WaitFor(() => viewModel.Results.Count == 1);

            var (request, result, data) = viewModel.Results.Single();
            Assert.Equal((7, (int)Result.Ok, "Ben Thanh"), (request, result, data["query"]?.ToString()));
        }
    }
}
