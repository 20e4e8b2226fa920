using System;
using System.Windows.Input;
using Shared.Business.Components.Home.Main.Maps;
using Shared.Business.Storage;
using Shared.Core.MVVM;
using Xamarin.Forms;

namespace Shared.Business.Components.Home.Main
{
    /// <summary>
    /// The view model of a fragment of the booking page: the page shows it (OnShow, then
    /// SetContent), hands the fragment's header and footer heights to it, and tells it when the
    /// next fragment replaces it.
    /// </summary>
    public abstract class MainViewModel : BaseViewModel
    {
        public BookingPageViewModel BookingPageViewModel { get; private set; }

        public ActiveBookedStore ActiveBooked => SessionStore.ActiveBooked;

        public MapManager MapManager => BookingPageViewModel?.MapManager;

        public BookingFragmentProperty Property { get; protected set; } = new BookingFragmentProperty();

        /// <summary>The height of the fragment's header (over the map).</summary>
        public double TopHeight { get; private set; }

        /// <summary>The height of the fragment's footer (over the map).</summary>
        public double BottomHeight { get; private set; }

        public void OnShow(BookingPageViewModel bookingPageViewModel)
        {
            BookingPageViewModel = bookingPageViewModel;
            SetContent();
        }

        protected virtual void SetContent()
        {
        }

        /// <summary>The next fragment's view model takes this one's place.</summary>
        public virtual void OnReplace(MainViewModel mainViewModel)
        {
        }

        public virtual void SizeChanged(double top, double bottom)
        {
            TopHeight = top;
            BottomHeight = bottom;
        }
    }

    /// <summary>
    /// What a fragment's views bind: the step view in its footer, the address rows, my-location,
    /// the route notice and the booking button (with the cart and company slots of some strategies).
    /// </summary>
    public class BookingFragmentProperty : BindableBase
    {
        private View _stepContent;
        private bool _isSupport = true;
        private bool _showStepContent;
        private LabelLabelViewModel<string, string, View> _bookingButton;
        private View _selectCompanyButton;

        public View StepContent
        {
            get => _stepContent;
            set => SetProperty(ref _stepContent, value);
        }

        public bool ShowStepContent
        {
            get => _showStepContent;
            set => SetProperty(ref _showStepContent, value);
        }

        /// <summary>The pickup lies in a service area.</summary>
        public bool IsSupport
        {
            get => _isSupport;
            set => SetProperty(ref _isSupport, value);
        }

        public AddressLayoutViewModel FromAddressVm { get; set; }

        public AddressLayoutViewModel ToAddressVm { get; set; }

        public ViewViewModel MyLocationViewModel { get; set; }

        public ICommand TapMyLocationCommand => MyLocationViewModel?.Command;

        public LabelViewModel RouteNotification { get; set; }

        public LabelLabelViewModel<string, string, View> BookingButton
        {
            get => _bookingButton;
            set => SetProperty(ref _bookingButton, value);
        }

        public View ShoppingCardView { get; set; }

        public View SelectCompanyButton
        {
            get => _selectCompanyButton;
            set => SetProperty(ref _selectCompanyButton, value);
        }

        public void SetFromAddressText(string text) => FromAddressVm.Text = text;

        public void SetToAddressText(string text) => ToAddressVm.Text = text;
    }

    /// <summary>An address row: its text, a tap on it, its right button (clear) and its map marker.</summary>
    public class AddressLayoutViewModel : BindableBase
    {
        private string _text;
        private bool _isVisibleRight = true;

        public AddressLayoutViewModel(Action command, Action rightCommand = null)
        {
            Command = new DelegateCommand(command, 500);
            RightCommand = new DelegateCommand(rightCommand, 500);
        }

        public string Text
        {
            get => _text;
            set => SetProperty(ref _text, value);
        }

        public bool IsVisibleRight
        {
            get => _isVisibleRight;
            set => SetProperty(ref _isVisibleRight, value);
        }

        /// <summary>The image of the row's pin on the map.</summary>
        public string Marker { get; set; }

        public ICommand Command { get; }

        public ICommand RightCommand { get; set; }
    }
}
