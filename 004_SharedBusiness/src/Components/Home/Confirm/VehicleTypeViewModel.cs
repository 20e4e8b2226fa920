/*
 * Shows the route's vehicle types as a tappable list and records the chosen one on the active
 * booking. The constructor fills the list once from SessionStore.ActiveBooked, so the route and
 * any per-vehicle prices must already be there, and later changes to them are not picked up. A tap
 * writes the vehicle to the booking and refreshes its promotion store. It then hands the item to
 * VehicleTypeParam.AcceptAction and closes the popup.
 */
using System.Linq;
using Shared.Business.Components.Home.Confirm;
using Shared.Business.Resources;
using Shared.Business.Storage;
using Shared.Business.Storage.Bo;
using Shared.Business.Storage.Constant;
using Shared.Connect.Http.OrderTrip;
using Shared.Core.Extender;
using Shared.Core.MVVM;
using Syncfusion.DataSource.Extensions;

namespace Shared.Business.Components.Home.Confirm
{
    public class VehicleTypeViewModel : BindableLayoutViewModel<VehicleTypeModel>
    {
        private ActiveBookedStore ActiveBooked => SessionStore.ActiveBooked;
        public DelegateCommand OutSideCommand { get; set; }
        public VehicleTypeParam VehicleTypeParam { get; set; }

        public VehicleTypeViewModel()
        {
            OutSideCommand = new DelegateCommand(HideTypeCar, 500);
            Title = Strings.VsdTitle;
            // Runs after the default title is set, so a booking with child prices can replace it
            // with the price-list title.
            UpdateVehicles();
        }

        private void UpdateVehicles()
        {
            // With no vehicle types the list is left unset and the default title stays.
            if (ActiveBooked.Route.VehicleTypes.IsEmpty()) return;
            // Without child prices each row carries only the vehicle; otherwise every row also
            // gets price, distance and promotion details.
            if (ActiveBooked.ChildPrices.IsEmpty())
            {
                Title = Strings.VsdTitle;
                DataSet = ActiveBooked.Route.VehicleTypes.Select(type => new VehicleTypeModel(type))
                    .ToObservableCollection();
            }
            else
            {
                Title = Strings.SelectVehicleTitle;
                DataSet = ActiveBooked.Route.VehicleTypes.Select(vehicle =>
                {
                    // price stays null when no child price has this vehicle's id, which is why the
                    // promotion code and description below are read with null-conditionals.
                    VehicleWithPriceV3 price = ActiveBooked.ChildPrices.Find(item => item.CarType == vehicle.VehicleId);
                    string priceEstimate = ConfirmProcess.FormatPriceByPromotionOfAllVehicle(ActiveBooked, price);
                    string originEstimate = ConfirmProcess.FormatPriceOfAllVehicle(ActiveBooked, price);
                    // Divides by 1000 and keeps one decimal, so a DistanceAb of 2340 becomes
                    // "2.3".
                    var distance = (ActiveBooked.DistanceAb / 1000d).ToString("0.0");
                    // The promoted price label is hidden when its text is blank, and the original
                    // price shows only with a valid promotion and a positive distance.
                    return new VehicleTypeModel(vehicle)
                    {
                        PriceEstimate = new LabelLabelViewModel(null)
                        {
                            Text = priceEstimate,
                            IsVisible = !string.IsNullOrWhiteSpace(priceEstimate),
                            Title = Strings.TaxiBackMoneyVn
                        },
                        OriginPrice = originEstimate,
                        Distance = string.Format(Strings.DistanceAb, distance),
                        ShowOriginPrice = ActiveBooked.IsValidPromotion() && ActiveBooked.DistanceAb > 0,
                        PromotionCode = price?.SuggestSaleCode,
                        Description = price?.Description
                    };
                }).ToObservableCollection();
            }
        }

        /// <summary>
        /// VehicleTypeParam must be set before any tap, since only its AcceptAction is
        /// null-checked.
        /// </summary>
        public override void ItemTappedExecute(VehicleTypeModel item)
        {
            ActiveBooked.VehicleType = item.Model;
            // The promotion store is created when missing, so Update always has one to work on
            // after the vehicle changes.
            if (ActiveBooked.PromotionStore == null)
            {
                ActiveBooked.PromotionStore = new PromotionStore();
            }
            ActiveBooked.PromotionStore.Update();
            VehicleTypeParam.AcceptAction?.Invoke(item);
            HideTypeCar();
        }
        
        private void HideTypeCar()
        {
            VehicleTypePopup.Dismiss();
        }
    }
}
