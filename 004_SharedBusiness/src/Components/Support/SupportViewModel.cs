/*
 * Lists support help topics loaded from the server and opens the tapped one in a web view.
 * OnCreateView starts the load, and it shows the no-network state when there is no connection.
 * Otherwise the request chain flags an empty helper list through IsError and shows the
 * empty-support message for both no-result and error. On completion it maps each helper into a
 * HelperNewItem, and it calls RefreshComplete when it finishes. HelperNewItem picks each field
 * from its Vi/En pair through SessionStore.GetDefaultStrings.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Shared.Business.Form;
using Shared.Business.Resources;
using Shared.Business.Storage;
using Shared.Connect.Http;
using Shared.Connect.Http.Core;
using Shared.Core.MVVM;
using Shared.Core.Resources;
using Colors = Shared.Core.Resources.Colors;
using Strings = Shared.Business.Resources.Strings;
using Syncfusion.DataSource.Extensions;
using Xamarin.Forms;

namespace Shared.Business.Components.Support
{
    public class SupportViewModel : WaitListViewViewModel<HelperNewItem>
    {
        public SupportViewModel()
        {
        }

        public override void ItemTappedExecute(HelperNewItem helper)
        {
            base.ItemTappedExecute(helper);

            // The web page takes the helper's title, icon and link and sits under the support
            // header.
            PageMap.Next(new WebViewPage(new WebViewPageParams
            {
                Title = helper.Title,
                Header = Strings.SSupport,
                IsVisibleTitle = true,
                VisibleImage = true,
                ImageSource = helper.Icon,
                TintColor = Colors.Primary,
                WebUrl = helper.Link
            }));
        }

        public override async void OnCreateView()
        {
            base.OnCreateView();

            await GenerateSupportItemInfo();
        }

        /// <summary>
        /// A single request instance is reused for every load.
        /// </summary>
        private readonly GetCustomerHelperRequest _request = new GetCustomerHelperRequest();

        private async Task GenerateSupportItemInfo()
        {
            if (!IsNetConnected())
            {
                SetNotNetwork();
                return;
            }

            await new GetCustomerHelperController()
                .OnSubscribe(_request)
                .IsError(response => response.Helpers.Count == 0)
                .OnNoResult(r =>
                {
                    SetNoResult(Strings.SupportEmpty);
                })
                .OnError((code, response) =>
                {
                    SetError(Strings.SupportEmpty);
                })
                .OnFinish(RefreshComplete)
                .OnComplete(response =>
                {
                    var changeData = response.Helpers?.Select(newResponse => new HelperNewItem(newResponse)).ToObservableCollection();

                    SetSuccess(changeData);
                });
        }
    }

    public class HelperNewItem : BindableBase
    {
        public string Title { get; set; }
        public string Link { get; set; }
        public string Icon { get; set; }

        public HelperNewItem(HelperNewResponse helper)
        {
            Title = SessionStore.GetDefaultStrings(helper.TitleVi, helper.TitleEn);
            Icon = SessionStore.GetDefaultStrings(helper.IconVi, helper.IconEn);
            Link = SessionStore.GetDefaultStrings(helper.LinkVi, helper.LinkEn);
        }
    }
}
