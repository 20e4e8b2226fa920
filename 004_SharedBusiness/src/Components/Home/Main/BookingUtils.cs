using System;
using Shared.Business.Languages;
using Shared.Business.Storage.Bo;
using Xamarin.Forms;

namespace Shared.Business.Components.Home.Main
{
    public static class BookingUtils
    {
        /// <summary>The "all vehicle types" entry of a route (vehicle id 0), not a real type.</summary>
        public static bool IsAll(this VehicleType vehicleType)
        {
            return vehicleType != null && vehicleType.VehicleId == 0;
        }

        /// <summary>The pickup and destination of the booking join the places picked before (once each).</summary>
        public static void AddAddressToHistory()
        {
            var active = Storage.SessionStore.ActiveBooked;
            var known = Storage.Dao.AddressHistoryDao.GetAddressHistory();
            foreach (var address in new[] { active.SrcAddress, active.DstAddress })
            {
                if (address == null || address.IsOrigin() || known.Exists(h => h.FormatAddress == address.FormattedAddress)) continue;
                Storage.Dao.AddressHistoryDao.InsertAddress(address);
            }
        }

        /// <summary>The booking as an order of the customer's cart (to show it again for editing).</summary>
        public static ScheduleOrder ConvertBookedHistory2ScheduleOrder(Storage.ActiveBookedStore activeBooked) =>
            new ScheduleOrder { Phone = Storage.SessionStore.User.Phone };

        /// <summary>The vehicle's picture (its image link, else the icon for its seats) and the tint for it.</summary>
        public static Tuple<string, Color> GetVehicleResource(VehicleType vehicleType)
        {
            return string.IsNullOrWhiteSpace(vehicleType.ImageLink)
                ? Tuple.Create(GetIconBySeatNumber(vehicleType.Seat), Core.Resources.Colors.Primary)
                : Tuple.Create(vehicleType.ImageLink, Color.Transparent);
        }

        /// <summary>The vehicle's name in the language (null for the "all vehicle types" entry).</summary>
        public static string GetName(VehicleType vehicleType, Language language)
        {
            if (IsAll(vehicleType)) return null;
            return language == Language.Vi || string.IsNullOrWhiteSpace(vehicleType.NameEn) ? vehicleType.NameVi : vehicleType.NameEn;
        }

        /// <summary>The icon of a vehicle with that many seats: motorbike (2 or fewer), car (up to 7), van.</summary>
        public static string GetIconBySeatNumber(int seat)
        {
            return seat <= 2 ? "ic_motorbike.png" : seat <= 7 ? "ic_car.png" : "ic_van.png";
        }
    }
}
