/*
 * Page that passes the given company list to the view model held in its binding context once its
 * layout has loaded.
 */
using Shared.Business.Resources;
using Shared.Core.Behavior;
using Shared.Core.Extender;
using Shared.Core.Resources;
using Shared.Core.Widget;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Business.Components.Branch.JalbeTor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FavoriteCompanyPage : LfContentPage
    {
        public FavoriteCompanyPage(List<Storage.Bo.Company> list)
        {
            InitializeComponent();

            // Runs after InitializeComponent, since this constructor never assigns BindingContext
            // itself.
            ObjectExtender.CastObject<FavoriteCompanyViewModel>(BindingContext).UpdateParam(list);
        }
    }
}
