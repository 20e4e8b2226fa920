/*
 * Page whose content comes from its compiled XAML; the code-behind only loads that markup.
 */
using Shared.Business.Resources;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Business.Components.Home.Book
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VehicleOnlinePage : Shared.Core.Widget.LfContentPage
    {
		public VehicleOnlinePage()
		{
			// Named XAML elements stay null until this call builds them.
			InitializeComponent();
		}
	}
}
