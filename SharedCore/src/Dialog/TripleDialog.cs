/*
 * Fluent three-button dialog whose setters return the instance for chaining. The buttons are added
 * in the order Ask, Cancel, Accept. Each reads its action when pressed, so a null action just
 * closes the popup. SetHorizontal switches the orientation of the button row.
 */
using System;
using Shared.Core.Resources;
using Xamarin.Forms;

namespace Shared.Core.Dialog
{
    /// <summary>
    /// A dialog with three buttons, Ask, Cancel and Accept, built fluently like PairDialog; in a
    /// row, or one under the other (SetHorizontal(false)).
    /// </summary>
    public class TripleDialog : AbstractPopup
    {
        private readonly Button _ask;
        private readonly Button _cancel;
        private readonly Button _accept;
        private Action<AbstractPopup> _askAction;
        private Action<AbstractPopup> _cancelAction;
        private Action<AbstractPopup> _acceptAction;

        public TripleDialog()
        {
            // Ask starts with empty text, while the other two get localized defaults, so
            // SetAskLabel is needed for Ask to show any label.
            _ask = AddButton(string.Empty, () => _askAction);
            _cancel = AddButton(Strings.BtnCancel, () => _cancelAction);
            _accept = AddButton(Strings.BtnOk, () => _acceptAction);
        }

        public static TripleDialog Get() => new TripleDialog();

        public TripleDialog SetMessage(string message)
        {
            MessageLabel.Text = message;
            return this;
        }

        public TripleDialog SetAskLabel(string label)
        {
            _ask.Text = label;
            return this;
        }

        public TripleDialog SetAskAction(Action<AbstractPopup> action)
        {
            _askAction = action;
            return this;
        }

        public TripleDialog SetCancelLabel(string label)
        {
            _cancel.Text = label;
            return this;
        }

        public TripleDialog SetCancelAction(Action<AbstractPopup> action)
        {
            _cancelAction = action;
            return this;
        }

        public TripleDialog SetAcceptLabel(string label)
        {
            _accept.Text = label;
            return this;
        }

        public TripleDialog SetAcceptAction(Action<AbstractPopup> action)
        {
            _acceptAction = action;
            return this;
        }

        public TripleDialog SetHorizontal(bool horizontal)
        {
            // Passing false stacks the buttons vertically, with Ask on top, then Cancel, then
            // Accept.
            ButtonRow.Orientation = horizontal ? StackOrientation.Horizontal : StackOrientation.Vertical;
            return this;
        }

        public TripleDialog SetCloseWhenBackgroundIsClicked(bool close)
        {
            // Sets whether a tap outside the dialog closes it.
            CloseWhenBackgroundIsClicked = close;
            return this;
        }
    }
}
