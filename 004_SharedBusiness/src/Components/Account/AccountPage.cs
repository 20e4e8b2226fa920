/*
 * Builds the profile page in code over one AccountPageViewModel. The page binds to the view model,
 * while the avatar and the account form bind to its Property, so a picked image and the typed
 * fields land where Save reads them. The three buttons only hand their taps to the view model's
 * commands.
 */
using Shared.Business.Resources;
using Shared.Core.Widget;
using Xamarin.Forms;

namespace Shared.Business.Components.Account
{
    /// <summary>The profile page: avatar, the account fields in edit mode, Save, and account removal.</summary>
    public class AccountPage : LfContentPage
    {
        public AccountPage()
        {
            Title = Strings.AccountTitle;
            var viewModel = new AccountPageViewModel();
            BindingContext = viewModel;
            // The avatar's own BindingContext is Property, so the path ImageUrl resolves there,
            // and PickImage setting Property.ImageUrl refreshes the picture.
            var avatar = new Image { HeightRequest = 96, BindingContext = viewModel.Property };
            avatar.SetBinding(Image.SourceProperty, nameof(viewModel.Property.ImageUrl));
            Content = new ScrollView
            {
                Content = new StackLayout
                {
                    Padding = 24,
                    Children =
                    {
                        avatar,
                        new Button { Text = Strings.AccountChangeImage, Command = viewModel.PickImageCommand },
                        new AccountForm { BindingContext = viewModel.Property },
                        new Button { Text = Strings.BtnSave, Command = viewModel.SaveCommand },
                        new Button { Text = Strings.AccountDelete, Command = viewModel.DeleteCommand }
                    }
                }
            };
        }
    }
}
