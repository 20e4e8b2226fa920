/*
 * One-button dialog whose setters return the instance for chaining; its only button closes the
 * popup, then runs the accept action if one is set.
 */
using System;
using Shared.Core.Resources;
using Xamarin.Forms;

namespace Shared.Core.Dialog
{
    /// <summary>
    /// A dialog with one button: <c>UnitDialog.Get().SetMessage(..).SetAcceptAction(..).Show()</c>.
    /// </summary>
    public class UnitDialog : AbstractPopup
    {
        private readonly Button _accept;
        private Action<AbstractPopup> _acceptAction;

        public UnitDialog()
        {
            // The default label is the localized OK text. The getter reads _acceptAction at press
            // time, so the action can be set after construction.
            _accept = AddButton(Strings.BtnOk, () => _acceptAction);
        }

        public static UnitDialog Get() => new UnitDialog();

        public UnitDialog SetMessage(string message)
        {
            MessageLabel.Text = message;
            return this;
        }

        public UnitDialog SetAcceptLabel(string label)
        {
            _accept.Text = label;
            return this;
        }

        public UnitDialog SetAcceptAction(Action<AbstractPopup> action)
        {
            _acceptAction = action;
            return this;
        }
    }
}
