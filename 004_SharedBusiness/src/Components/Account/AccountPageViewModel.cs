using Shared.Business.Components.Register;
using Shared.Business.Config;
using Shared.Business.Resources;
using Shared.Business.Storage;
using Shared.Core.Dialog;
using Shared.Core.MVVM;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Shared.Business.Components.Account
{
    /// <summary>
    /// The signed-in user's profile: the account form in edit mode, a new avatar picked from the
    /// phone's photos, Save (Trusted2) and account removal (Delete2).
    /// </summary>
    public class AccountPageViewModel : BaseViewModel
    {
        public AccountPageViewModel()
        {
            Property = new AccountProperty().OnSetupEdit(ConfigParam.GetAccountConfig()).UpdateUserInfo(SessionStore.User);
            SaveCommand = new DelegateCommand(Save, 500);
            DeleteCommand = new DelegateCommand(Delete, 500);
            PickImageCommand = new DelegateCommand(PickImage, 500);
        }

        public AccountProperty Property { get; }

        /// <summary>The avatar image to send with the next Save (null: keep the one the server has).</summary>
        public string ImagePath { get; private set; }

        public DelegateCommand SaveCommand { get; }

        public DelegateCommand DeleteCommand { get; }

        public DelegateCommand PickImageCommand { get; }

        private async void Save()
        {
            if (!Property.IsValidateForm()) return;
            await RegisterProcess.DoUpdate(Property, ImagePath, (isSaved, message) =>
                Toast.Show(isSaved ? Strings.AccountUpdated : message));
        }

        private async void Delete()
        {
            await PairDialog.Get()
                .SetMessage(Strings.AccountDeleteConfirm)
                .SetAcceptLabel(Strings.AccountDelete)
                .SetAcceptAction(async popup => await RegisterProcess.DoDelete(isDeleted =>
                {
                    if (isDeleted) RegisterUtils.ShowRegister();
                    else Toast.Show(Strings.AccountDeleteFail);
                }))
                .SetCancelLabel(Core.Resources.Strings.BtnCancel)
                .Show();
        }

        /// <summary>A photo from the phone, shown on the edit-image page; its Use button makes it the avatar.</summary>
        private async void PickImage()
        {
            var photo = await MediaPicker.PickPhotoAsync();
            if (photo == null) return;
            await PageMap.Navigation.PushAsync(new EditImagePage(new EditImagePageViewModel(photo.FullPath), path =>
            {
                ImagePath = path;
                Property.ImageUrl = ImageSource.FromFile(path);
            }));
        }
    }
}
