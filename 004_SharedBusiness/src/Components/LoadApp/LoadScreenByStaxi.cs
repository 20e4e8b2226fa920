using Shared.Business.Storage.Bo;

namespace Shared.Business.Components.LoadApp
{
    /// <summary>
    /// The last step of the load screen: moves on to the next page once the data is loaded.
    /// </summary>
    public class LoadScreenByStaxi
    {
        protected LoadScreenViewModel ViewModel { get; }

        public LoadScreenByStaxi(LoadScreenViewModel viewModel)
        {
            ViewModel = viewModel;
        }

        public virtual void ShowNextPage(User user)
        {
            ViewModel.ShowNextPage();
        }
    }
}
