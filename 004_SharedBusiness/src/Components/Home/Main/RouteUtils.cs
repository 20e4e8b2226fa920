/*
 * Reads the session's active booking to tell which kind of route it books; a missing route or
 * route option makes both answers false.
 */
using Shared.Business.Storage;
using Shared.Business.Storage.Bo;

namespace Shared.Business.Components.Home.Main
{
    /// <summary>What the active route books.</summary>
    public static class RouteUtils
    {
        public static bool IsActiveMotorBike => SessionStore.ActiveBooked.Route?.RouteOption?.RouteActionType == RouteActionType.MotorBike;

        public static bool IsDelivery => SessionStore.ActiveBooked.Route?.RouteOption?.RouteActionType == RouteActionType.Delivery;
    }
}
