/*
 * Declares a list view model whose item type is OrderListAlertItem, plus that item type as a
 * BindableBase; both classes have only empty constructors and add no members of their own.
 */
using Shared.Core.Inject;
using Shared.Core.MVVM;
using Shared.Connect.Http;
using Shared.Core.Utilities;
using Shared.Core.Resources;
using Shared.Data.Model;
using Shared.Business.Base;
using Xamarin.Forms;
using Shared.Core.Network;
using Shared.Connect.Tcp.Model;
using Shared.Connect.Tcp;
using Shared.Connect.Dependency.Audio;
using Shared.Data;
using Xamarin.Essentials;
using Shared.Business.Dependency;

namespace Shared.Business.Components.Branch.DeliveryMulti
{
    public class OrderListAlertViewModel : ListViewViewModel<OrderListAlertItem>
    {
        public OrderListAlertViewModel()
        {
        }
    }

    public class OrderListAlertItem : BindableBase
    {
        public OrderListAlertItem()
        {
        }
    }
}
