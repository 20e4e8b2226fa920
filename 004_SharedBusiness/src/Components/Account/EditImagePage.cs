/*
 * Lays out the picked image and a Use button in a padded stack; the image is bound by name to the
 * view model's Image, which is also the path handed to the action.
 */
using System;
using Shared.Business.Resources;
using Shared.Core.Widget;
using Xamarin.Forms;

namespace Shared.Business.Components.Account
{
    /// <summary>The image picked for the avatar, with Use: the action gets its path, then the page closes.</summary>
    public class EditImagePage : LfContentPage
    {
        public EditImagePage(EditImagePageViewModel viewModel, Action<string> onUse)
        {
            Title = Strings.AccountChangeImage;
            BindingContext = viewModel;
            var image = new Image();
            image.SetBinding(Image.SourceProperty, nameof(viewModel.Image));
            var use = new Button { Text = Strings.AccountUseImage };
            use.Clicked += async (sender, args) =>
            {
                // The action runs before PopAsync, so the account page has the new path and
                // preview before it shows again.
                onUse(viewModel.Image);
                await Navigation.PopAsync();
            };
            Content = new StackLayout { Padding = 24, Children = { image, use } };
        }
    }
}
