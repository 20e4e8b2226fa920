/*
 * Adds a distance-estimate text and a clear-destination flag to the booking confirm view model.
 * The estimate is formatted from ActiveBooked.DistanceAb when the model is built, on each
 * "DistanceAb" message from ConfirmProcess, and when the destination is cleared. SetContent starts
 * a distance measurement whenever a valid destination is present.
 */
using System;
using Newtonsoft.Json;
using Shared.Business.Components.Home.Confirm;
using Shared.Core.MVVM;
using Xamarin.Forms;

namespace Shared.Business.Components.Branch.OldUI.Confirm
{
    public class ConfirmFragmentOldUiViewModel : ConfirmFragmentViewModel
    {
        private string _distanceEstimate;
        public string DistanceEstimate
        {
            get => _distanceEstimate;
            set => SetProperty(ref _distanceEstimate, value);
        }

        private bool _isClearToAddress;
        public bool IsClearToAddress
        {
            get => _isClearToAddress;
            set => SetProperty(ref _isClearToAddress, value);
        }

        public DelegateCommand<string> SFromAddressChangeCommand { get; set; }

        private readonly ConfirmProcess _confirmProcess = new ConfirmProcess();
        
        

        
        public ConfirmFragmentOldUiViewModel() : base()
        {
            SFromAddressChangeCommand = new DelegateCommand<string>(SFromAddressChange, 500);
            // At construction DistanceAb is shown in kilometres, as the message handler shows it.
            DistanceEstimate = string.Format(Resources.Strings.DistanceEstimate, (ActiveBooked.DistanceAb/1000.0).ToString("0.0"));
            // The message's int payload is ignored and DistanceAb is read again instead; for
            // example, 12500 gives "12.5".
            MessagingCenter.Subscribe<ConfirmProcess, int>(this, "DistanceAb", (ConfirmProcess sender, int value) =>
            {
                DistanceEstimate = string.Format(Resources.Strings.DistanceEstimate, (ActiveBooked.DistanceAb/1000.0).ToString("0.0"));
            });
        }

        private void SFromAddressChange(string address)
        {
            // Edits arriving while the source address is invalid are dropped.
            if (ActiveBooked.IsValidSrcAddress())
            {
                ActiveBooked.SrcAddress.FormattedAddress = address;    
            }
        }

        protected override void RightToAddressExecute()
        {
            base.RightToAddressExecute();
            // Zeroing the distance makes the estimate show 0 once the destination is cleared.
            ActiveBooked.DistanceAb = 0;
            DistanceEstimate = string.Format(Resources.Strings.DistanceEstimate, ActiveBooked.DistanceAb);
        }

        protected override void SetContent()
        {
            BookingPageViewModel.Header.SetBackHeader();
            base.SetContent();
            if (ActiveBooked.IsValidDstAddress())
            {
                IsClearToAddress = true;
                // The task is not awaited, so SetContent returns before measuring finishes.
                _ = _confirmProcess.MeasureDistance();
            }
        }
    }
}
