/*
 * Code-behind for a developer page that lists live session, booking and API-log objects under
 * their titles. Tapping a record pushes a detail page for that object, or shows a toast when the
 * object is null.
 */
using System;
using System.Collections.Generic;
using Shared.Business.Storage;
using Shared.Connect;
using Shared.Core.Dialog;
using Syncfusion.ListView.XForms;
using Xamarin.Forms.Xaml;

namespace Shared.Business.ZDeveloper
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ZRealData
    {
        public ZRealData()
        {
            InitializeComponent();

            // Each value is read once here, so if a store later replaces that object, the list
            // still shows the old one.
            SfListViewName.ItemsSource = new List<Tuple<string, object>>
            {
                new Tuple<string, object>("Thông tin tài khoản", SessionStore.User),
                new Tuple<string, object>("Thông tin SessionStore", SessionStore.Current),
                new Tuple<string, object>("Thông tin ActiveBookedStore", SessionStore.ActiveBooked),
                new Tuple<string, object>("Danh sách Api được gọi", NetStore.Current.ApiLogModels),
            };

            SfListViewName.ItemTapped += async (sender, args) =>
            {
                // Taps on headers, footers and any other non-record items are ignored.
                if (args.ItemData == null || args.ItemType != ItemType.Record) return;
                var (title, value) = (Tuple<string, object>) args.ItemData;

                if (value == null)
                {
                    Toast.Show($"{title} = null");
                    return;
                }

                await Navigation.PushAsync(new ZRealDataDetail(title, value));
            };
        }
    }
}
