using System;
using Xamarin.Forms;

namespace Shared.Core.Widget
{
    /// <summary>An entry that tells when Delete is pressed while it is empty (e.g. to go back to the
    /// previous box of an OTP code).</summary>
    public class BackspaceListenerEntry : Entry
    {
        public event EventHandler BackspacePressed;

        public void OnBackspacePressed() => BackspacePressed?.Invoke(this, EventArgs.Empty);
    }
}
