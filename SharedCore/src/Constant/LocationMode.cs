/*
 * Gives the four location-mode integers, 0 to 3, readable names.
 */
namespace Shared.Core.Constant
{
    /// <summary>Android's Settings.Secure LOCATION_MODE values.</summary>
    public enum LocationMode
    {
        Off = 0,
        SensorsOnly = 1,
        BatteryOnly = 2,
        HighAccuracy = 3
    }
}
