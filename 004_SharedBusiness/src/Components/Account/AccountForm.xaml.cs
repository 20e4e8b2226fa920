using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Business.Components.Account
{
    /// <summary>The account fields, shared by the sign-up and profile pages.</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccountForm : ContentView
    {
        public AccountForm()
        {
            InitializeComponent();
        }
    }
}
