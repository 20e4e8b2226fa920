using System.Linq;
using Shared.Connect;
using Xamarin.Forms;

namespace Shared.Business.ZDeveloper
{
    /// <summary>
    /// The developer screen in its plainest form: the API calls made so far, newest first, each
    /// with where it went and what came back.
    /// </summary>
    public class DeveloperPage : ContentPage
    {
        public DeveloperPage(object param)
        {
            Title = "Developer";
            var calls = new StackLayout { Padding = 10 };
            lock (NetStore.Current.ApiLogModels)
            {
                foreach (var log in NetStore.Current.ApiLogModels.AsEnumerable().Reverse())
                    calls.Children.Add(new Label { Text = $"{log.Url}{log.Key}: {log.ResponseJson}" });
            }
            Content = new ScrollView { Content = calls };
        }
    }
}
