/*
 * Holds the display strings for a fare table and rebuilds them from a Price, either through a
 * direct Update call or through the "SelectedPrice" message. Each property goes through
 * SetProperty, so bound views refresh on every change. Update turns distances into display values
 * by dividing them by 1000 and passes prices through Utils.FormatNumber. Each result is placed
 * into a resource template from Strings. ListPriceHeight is the only property that Update leaves
 * alone.
 */
using Shared.Business.Resources;
using Shared.Business.Storage.Bo;
using Shared.Core.Extender;
using Shared.Core.MVVM;
using Shared.Core.Utilities;

namespace Shared.Business.Components.Branch.OldUI.Book
{
    public class PriceTableViewModel : BindableBase
    {
        #region Properties
        private string _distanceOpen;
        public string DistanceOpen
        {
            get => _distanceOpen;
            set => SetProperty(ref _distanceOpen, value);
        }

        /// <summary>
        /// Update never assigns this, so it keeps whatever value a binding or other caller gives
        /// it.
        /// </summary>
        private double _listPriceHeight;
        public double ListPriceHeight
        {
            get => _listPriceHeight;
            set => SetProperty(ref _listPriceHeight, value);
        }

        private string _priceOpen;
        public string PriceOpen
        {
            get => _priceOpen;
            set => SetProperty(ref _priceOpen, value);
        }

        private string _distanceLevel1;
        public string DistanceLevel1
        {
            get => _distanceLevel1;
            set => SetProperty(ref _distanceLevel1, value);
        }

        private string _priceLevel1;
        public string PriceLevel1
        {
            get => _priceLevel1;
            set => SetProperty(ref _priceLevel1, value);
        }

        private string _distanceLevel2;
        public string DistanceLevel2
        {
            get => _distanceLevel2;
            set => SetProperty(ref _distanceLevel2, value);
        }

        private string _priceLevel2;
        public string PriceLevel2
        {
            get => _priceLevel2;
            set => SetProperty(ref _priceLevel2, value);
        }

        private string _priceReturn;
        public string PriceReturn
        {
            get => _priceReturn;
            set => SetProperty(ref _priceReturn, value);
        }

        private string _beginKm2Ways;
        public string BeginKm2Ways
        {
            get => _beginKm2Ways;
            set => SetProperty(ref _beginKm2Ways, value);
        }

        #endregion

        /// <summary>
        /// Each instance subscribes on its own, so every live instance updates when the same
        /// message arrives.
        /// </summary>
        public PriceTableViewModel()
        {
            // The fare the booking fragment shows on a second tap of its vehicle.
            Xamarin.Forms.MessagingCenter.Subscribe<BookingFragmentOldUiViewModel, Price>(this, "SelectedPrice", (sender, price) => Update(price));
        }

        /// <summary>
        /// Rebuilds all seven table strings from the given price; a null PriceJsonResult falls back
        /// to an empty one, so the steps still render with default values. A null price (the
        /// table's Data cleared) leaves the table as it is.
        /// </summary>
        public void Update(Price price)
        {
            if (price == null) return;
            // These two rows read straight from price, so they are filled even when
            // PriceJsonResult is null.
            PriceReturn = Strings.BookCarinfoPricePercent.Formats(price.DownPercent2Ways);
            BeginKm2Ways = Strings.BookCarinfoPriceDistance.Formats(price.BeginKm2Ways);

            var priceData = price.PriceJsonResult ?? new PriceJsonResult();
            // The 1000d divisor forces floating-point division, so a distance of 1500 formats as
            // 1.5 rather than 1.
            DistanceOpen = Strings.BookCarinfoPriceOpen.Formats(priceData.DistanceOpen / 1000d);
            // All three price rows share this detail template, and the number is formatted by
            // Utils.FormatNumber before it goes in.
            PriceOpen = Strings.BookCarinfoPriceOpenDetail.Formats(Utils.FormatNumber(priceData.PriceOpen));

            // The first step's template takes two values, so string.Format receives both bounds;
            // for example, 2000 and 10000 become 2 and 10.
            DistanceLevel1 = string.Format(Strings.BookCarinfoPriceStepNextFrom, priceData.DistanceLevel1From / 1000d, priceData.DistanceLevel1To / 1000d);
            PriceLevel1 = Strings.BookCarinfoPriceOpenDetail.Formats(Utils.FormatNumber(priceData.PriceLevel1));

            // The second step carries a single distance in its template, again divided by 1000.
            DistanceLevel2 = Strings.BookCarinfoPriceStepNextTo.Formats(priceData.DistanceLevel2 / 1000d);
            PriceLevel2 = Strings.BookCarinfoPriceOpenDetail.Formats(Utils.FormatNumber(priceData.PriceLevel2));
        }
    }
}
