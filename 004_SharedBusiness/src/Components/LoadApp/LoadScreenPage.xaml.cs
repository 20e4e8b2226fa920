using Shared.Core.Widget;
using Xamarin.Forms.Xaml;

namespace Shared.Business.Components.LoadApp
{
    /// <summary>
    /// The first page: the logo and a waiting spinner while the app syncs with the server.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadScreenPage : LfContentPage
    {
        public LoadScreenPage()
        {
            InitializeComponent();
        }
    }
}
