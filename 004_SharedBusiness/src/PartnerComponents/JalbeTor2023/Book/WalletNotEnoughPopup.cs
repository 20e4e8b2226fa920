using Shared.Business.Resources;
using Shared.Core.Dialog;

namespace Shared.Business.PartnerComponents.JalbeTor2023.Book
{
    /// <summary>The JalbeTor 2023 wallet-not-enough popup: the wallet cannot pay for the trip, and OK.</summary>
    public class WalletNotEnoughPopup : UnitDialog
    {
        public WalletNotEnoughPopup()
        {
            SetMessage(Strings.WalletNotEnough);
        }
    }
}
