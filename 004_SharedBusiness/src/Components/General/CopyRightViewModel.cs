using Shared.Core.MVVM;

namespace Shared.Business.Components.General
{
    /// <summary>A page that shows the app's version at its foot (hidden while the keyboard is up).</summary>
    public abstract class CopyRightViewModel : BaseViewModel
    {
        private bool _isVisibleVersion = true;

        public bool IsVisibleVersion
        {
            get => _isVisibleVersion;
            set => SetProperty(ref _isVisibleVersion, value);
        }

        public string Version => "Version " + Xamarin.Essentials.AppInfo.VersionString;
    }
}
