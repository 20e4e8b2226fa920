using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using Shared.Core.Widget;
using Xamarin.Forms;

namespace Shared.Core.Dialog
{
    /// <summary>
    /// Base of the message dialogs: a popup with an optional title, a message and a row of buttons.
    /// Pressing a button closes the popup, then runs the button's action with it.
    /// </summary>
    public abstract class AbstractPopup : LfPopupPage
    {
        protected readonly Label TitleLabel = new Label
        {
            FontAttributes = FontAttributes.Bold,
            HorizontalTextAlignment = TextAlignment.Center,
            IsVisible = false
        };

        protected readonly Label MessageLabel = new Label { HorizontalTextAlignment = TextAlignment.Center };

        protected readonly StackLayout ButtonRow = new StackLayout
        {
            Orientation = StackOrientation.Horizontal,
            HorizontalOptions = LayoutOptions.Center
        };

        private TapGestureRecognizer _titleTap;

        protected AbstractPopup()
        {
            Content = new Frame
            {
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(24),
                Content = new StackLayout { Children = { TitleLabel, MessageLabel, ButtonRow } }
            };
        }

        /// <summary>Puts this popup on top of the popup stack.</summary>
        public Task Show() => LfPopupPage.Show(this);

        protected void SetTitleText(string title)
        {
            TitleLabel.Text = title;
            TitleLabel.IsVisible = !string.IsNullOrEmpty(title);
        }

        /// <summary>Tapping the title runs the action (the popup stays open); null removes it.</summary>
        protected void SetTitleTap(Action<AbstractPopup> action)
        {
            if (_titleTap != null)
            {
                TitleLabel.GestureRecognizers.Remove(_titleTap);
                _titleTap = null;
            }

            if (action == null) return;
            _titleTap = new TapGestureRecognizer { Command = new Command(() => action(this)) };
            TitleLabel.GestureRecognizers.Add(_titleTap);
        }

        /// <summary>A button of the row: pressing it closes this popup, then runs the action the getter
        /// returns at that moment.</summary>
        protected Button AddButton(string text, Func<Action<AbstractPopup>> action)
        {
            var button = new Button { Text = text };
            button.Clicked += async (sender, args) =>
            {
                await PopupNavigation.Instance.RemovePageAsync(this);
                action()?.Invoke(this);
            };
            ButtonRow.Children.Add(button);
            return button;
        }
    }
}
