using Xamarin.Forms;

namespace Shared.Business.Base
{
    /// <summary>A view model of the booking app: the core's, with the colours its items keep.</summary>
    public abstract class BaseViewModel : Core.MVVM.BaseViewModel
    {
        protected Color _bgColor;
        protected Color _textColor;
        protected Color _iconColor;
    }
}
