using System;

namespace Shared.Business.Config
{
    /// <summary>
    /// The app's look (config key AppStyleConfig): Theme = the brand theme's name ("TordeNex" by
    /// default; GalteTix, JalbeTor2023, JalbeTor, G7Taxi, CynoVan pick their partners' pages), Style =
    /// the booking screens' layout, as ThemeConfig bits.
    /// </summary>
    public class AppThemeConfig
    {
        public string Theme { get; set; } = AppThemeConfigUtils.DefaultTheme;

        public ThemeConfig Style { get; set; } = ThemeConfig.OldUi;
    }

    /// <summary>Layout bits of AppThemeConfig.Style; several may be set at once.</summary>
    [Flags]
    public enum ThemeConfig
    {
        None = 0,
        OldUi = 1,
        NewUi = 2,
        Dashboard = 4,
        JalbeTor = 8,
        JalbeTorNewUi = 16,
        DashboardAndOldUi = Dashboard | OldUi
    }
}
