/*
 * Shows the companies the backend returns as tappable rows, and shows a value as JSON. When the
 * view model's OnCreateView runs, it asks GetAllCompanyController for the list and appends each
 * company to an observable collection that the page's bindable layout draws as labels. Tapping a
 * label hands that row's CompanyItem to Choose. Choose switches SessionStore to that company's
 * TCP, HTTP and web domains, and the switch lasts until the next SessionStore.Init.
 * ZRealDataDetail renders any object as indented JSON text.
 */
using System.Linq;
using Newtonsoft.Json;
using Shared.Business.Storage;
using Shared.Connect.ZDeveloper;
using Shared.Core.Dialog;
using Shared.Core.MVVM;
using Shared.Core.Widget;
using Xamarin.Forms;

namespace Shared.Business.ZDeveloper
{
    /// <summary>
    /// The developer screen (the root of DeveloperNavigationPage): the companies the backend serves
    /// (GetAllCompany); tapping one makes the app talk to its domains (TCP, HTTP, web) from now on.
    /// The realtime data row opens ZRealData; Close leaves.
    /// </summary>
    public class DeveloperPage : LfContentPage
    {
        public DeveloperPage(object param)
        {
            Title = "Developer";
            BindingContext = new DeveloperPageViewModel();
            var list = new StackLayout();
            // The rows come from the view model's observable collection, so companies that arrive
            // after the page is built still appear as rows.
            BindableLayout.SetItemsSource(list, ((DeveloperPageViewModel)BindingContext).Companies);
            BindableLayout.SetItemTemplate(list, new DataTemplate(() =>
            {
                var name = new Label { Padding = 10 };
                name.SetBinding(Label.TextProperty, nameof(CompanyItem.CompanyName));
                // Inside the template, the label's BindingContext is the CompanyItem the layout
                // gave that row, so the tap passes the row's own company.
                name.GestureRecognizers.Add(new TapGestureRecognizer
                {
                    Command = new Command(() => ((DeveloperPageViewModel)BindingContext).Choose((CompanyItem)name.BindingContext))
                });
                return name;
            }));
            var realData = new Button { Text = "Realtime data" };
            // PushAsync needs a navigation page above this one on the stack.
            realData.Clicked += (sender, e) => Navigation.PushAsync(new ZRealData());
            var close = new Button { Text = Core.Resources.Strings.BtnOk };
            // PopModalAsync closes the top modal page, so this only leaves if the developer screen
            // was opened modally.
            close.Clicked += (sender, e) => Navigation.PopModalAsync();
            Content = new ScrollView { Content = new StackLayout { Children = { list, realData, close } } };
        }
    }

    public class DeveloperPageViewModel : BaseViewModel
    {
        public System.Collections.ObjectModel.ObservableCollection<CompanyItem> Companies { get; } =
            new System.Collections.ObjectModel.ObservableCollection<CompanyItem>();

        public override async void OnCreateView()
        {
            await new GetAllCompanyController()
                .IsWaiting(true)
                .OnSubscribe(new GetAllCompanyRequest())
                .OnComplete(reply =>
                {
                    // A reply with a null list adds nothing, and companies are appended to
                    // whatever the collection already holds.
                    foreach (var company in reply.Companies ?? Enumerable.Empty<CompanyItem>()) Companies.Add(company);
                });
        }

        /// <summary>The app talks to the company's domains from now on.</summary>
        public void Choose(CompanyItem company)
        {
            // A blank domain or a port of zero or less keeps the current value. After this call,
            // config loads leave the hosts alone.
            SessionStore.RegistryMinorDomain(company.TCPDomain, company.TCPPort, company.HTTPDomain, company.WebDomain);
            Toast.Show(company.CompanyName);
        }
    }

    /// <summary>One live data source as text (its JSON).</summary>
    public class ZRealDataDetail : ContentPage
    {
        public ZRealDataDetail(string title, object value)
        {
            Title = title;
            // Ignoring reference loops means an object that refers back to itself is printed
            // without the looping member instead of throwing.
            Content = new ScrollView
            {
                Content = new Label { Padding = 10, Text = JsonConvert.SerializeObject(value, Formatting.Indented, new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Ignore }) }
            };
        }
    }
}
