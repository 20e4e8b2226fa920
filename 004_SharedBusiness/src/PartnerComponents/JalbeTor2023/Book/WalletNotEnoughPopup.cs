using Shared.Core.Widget;

namespace Shared.Business.PartnerComponents.JalbeTor2023.Book
{
    /// <summary>The plainest form of the JalbeTor 2023 wallet-not-enough popup: a popup with its title.</summary>
    public class WalletNotEnoughPopup : LfPopupPage
    {
        public WalletNotEnoughPopup()
        {
            Title = "Wallet not enough";
        }
    }
}
