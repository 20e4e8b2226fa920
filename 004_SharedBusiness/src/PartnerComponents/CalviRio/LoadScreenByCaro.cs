using Shared.Business.Components.LoadApp;

namespace Shared.Business.PartnerComponents.CalviRio
{
    /// <summary>
    /// The load screen's last step for the G7 taxi theme; it moves on as the default does.
    /// </summary>
    public class LoadScreenByCaro : LoadScreenByStaxi
    {
        public LoadScreenByCaro(LoadScreenViewModel viewModel) : base(viewModel)
        {
        }
    }
}
