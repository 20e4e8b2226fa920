/*
 * Starts a new immediate booking on the shared ActiveBooked order. It clears per-trip fields,
 * picks a vehicle type from the route, checks the network and account state, then sets the order
 * to its start step and opens the car view. Each failed check ends the method, with a toast for
 * missing vehicle types or no network. An inactive user gets a dialog instead.
 */
using Shared.Business.Components.Home.Main;
using Shared.Business.Resources;
using Shared.Business.Storage;
using Shared.Business.Storage.Constant;
using Shared.Business.Storage.Dao;
using Shared.Business.Storage.Preference;
using Shared.Business.Utilities;
using Shared.Core.Constant;
using Shared.Core.Dialog;
using Shared.Core.MVVM;
using Shared.Core.Utilities;
using System.Linq;

namespace Shared.Business.Components.Home.Book
{
    public class BookingNowFragmentViewModel : BookingFragmentViewModel
    {
        public DelegateCommand BookingNowCommand { get; set; }
        public BookingNowFragmentViewModel()
        {
            BookingNowCommand = new DelegateCommand(BookingNow, 500L);
        }

        private async void BookingNow()
        {
            ActiveBooked.ResetPromotion();
            ActiveBooked.Comment = string.Empty;
            ActiveBooked.DistanceAb = 0;

            // This check must run first, because the fallback to VehicleTypes[0] below would throw
            // on an empty list.
            if (ActiveBooked.Route.VehicleTypes.Count == 0)
            {
                Toast.Show(Strings.BookOperatorSetCarFail, ToastDuration.Long);
                return;
            }
            // A selected type is kept only when IsAll() holds. Otherwise the first route type
            // matching IsAll() is used, or else the first entry.
            if (ActiveBooked.VehicleType == null || !ActiveBooked.VehicleType.IsAll())
            {
                ActiveBooked.VehicleType = ActiveBooked.Route.VehicleTypes.FirstOrDefault(c => c.IsAll()) ??
                                           ActiveBooked.Route.VehicleTypes[0];
            }
            ActiveBooked.VehicleInfo = null;

            if (!Utils.IsNetConnected())
            {
                Toast.Show(Strings.BookConfirmNetworkError, ToastDuration.Long);
                return;
            }
            if (!SessionStore.User.IsActive)
            {
                // The dialog is awaited and the method then returns, so neither choice continues
                // the booking.
                await PairDialog.Get().SetMessage(Strings.BookCreateUserAlert).SetCancelLabel(Strings.BtnDismiss)
                                .SetCancelAction(popup =>
                                {
                                    ActiveBooked.IsShareBooking = false;
                                    ActiveBooked.IsSchedule = false;
                                })
                                .SetAcceptLabel(Strings.UserRegisterTitle)
                                .SetAcceptAction(popup =>
                                {
                                    // Stored user, booking and address history are deleted before
                                    // the restart, so the app comes back with none of them.
                                    UserDao.DeleteAll();
                                    BookedHistoryDao.DeleteAll();
                                    AddressHistoryDao.DeleteAll();
                                    UiUtils.RestartApp();
                                }).Show();
                return;
            }

            // The source address becomes the last known location before the order moves to its
            // start step and is added to history.
            SharedCache.LastLocation = ActiveBooked.SrcAddress;
            ActiveBooked.State = BookedStep.Start;
            ActiveBooked.IsBookFromHistory = false;
            ActiveBooked.IsTouchMoveMap = true;
            BookingUtils.AddAddressToHistory();
            ActiveBooked.OrderTrip = null;
            NextFragment.ShowViewCarFragment();
        }
    }
}
