/*
 * Fluent two-button dialog whose setters each change one part of the popup and return the same
 * instance, so calls chain before Show. The buttons are added Cancel first, then Accept. Each
 * reads its action through a getter when pressed, so actions set after construction still apply.
 */
using System;
using Shared.Core.Resources;
using Xamarin.Forms;

namespace Shared.Core.Dialog
{
    /// <summary>
    /// A dialog with two buttons, Cancel then Accept, built fluently:
    /// <c>PairDialog.Get().SetMessage(..).SetAcceptAction(..).Show()</c>.
    /// </summary>
    public class PairDialog : AbstractPopup
    {
        private readonly Button _cancel;
        private readonly Button _accept;
        private Action<AbstractPopup> _cancelAction;
        private Action<AbstractPopup> _acceptAction;

        public PairDialog()
        {
            // The getter reads _cancelAction at press time; if none was set, the button only
            // closes the popup.
            _cancel = AddButton(Strings.BtnCancel, () => _cancelAction);
            _accept = AddButton(Strings.BtnOk, () => _acceptAction);
        }

        /// <summary>
        /// Each call builds a new dialog, and instances are not reused.
        /// </summary>
        public static PairDialog Get() => new PairDialog();

        public PairDialog SetTitle(string title)
        {
            SetTitleText(title);
            return this;
        }

        public PairDialog SetTitleAction(Action<AbstractPopup> action)
        {
            SetTitleTap(action);
            return this;
        }

        public PairDialog SetMessage(string message)
        {
            MessageLabel.Text = message;
            return this;
        }

        public PairDialog SetAcceptLabel(string label)
        {
            _accept.Text = label;
            return this;
        }

        public PairDialog SetAcceptAction(Action<AbstractPopup> action)
        {
            _acceptAction = action;
            return this;
        }

        public PairDialog SetCancelLabel(string label)
        {
            _cancel.Text = label;
            return this;
        }

        public PairDialog SetCancelAction(Action<AbstractPopup> action)
        {
            _cancelAction = action;
            return this;
        }

        /// <summary>
        /// Controls whether a tap outside the popup closes it.
        /// </summary>
        public PairDialog SetCloseWhenBackgroundIsClicked(bool close)
        {
            CloseWhenBackgroundIsClicked = close;
            return this;
        }
    }
}
