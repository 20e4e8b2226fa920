/*
 * A tappable button that opens the favorite-company page with the company list returned by the
 * callback given at construction.
 */
using System;
using System.Collections.Generic;
using Shared.Business.Storage.Bo;
using Shared.Core.Resources;
using Shared.Core.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Business.Components.Branch.JalbeTor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectCompanyButton
    {
        private readonly Func<List<Company>> _action;

        public SelectCompanyButton(Func<List<Company>> action)
        {
            InitializeComponent();

            _action = action;
        }

        private void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            // The callback runs on every tap, so the page gets the list as it stands then; a null
            // callback passes null to the page.
            PageMap.Next(new FavoriteCompanyPage(_action?.Invoke()));
        }
    }
}
