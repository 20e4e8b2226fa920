using System;

namespace Shared.Business.Config
{
    /// <summary>
    /// The app's theme, from the config's AppStyleConfig (ConfigParam): the brand theme, by name,
    /// which picks the partner pages (this file), and the layout bits (AppThemeConfigUtils.Layout.cs).
    /// The config is read when the class first loads and again at each ResetAppStyleConfig.
    /// </summary>
    public static partial class AppThemeConfigUtils
    {
        /// <summary>The theme of this app, used when the config names none.</summary>
        internal const string DefaultTheme = "TordeNex";

        public static bool IsGalteTix => IsTheme("GalteTix");

        public static bool IsJalbeTor2023 => IsTheme("JalbeTor2023");

        public static bool IsG7Taxi => IsTheme("G7Taxi");

        public static bool IsCynoVan => IsTheme("CynoVan");

        /// <summary>Reads AppStyleConfig from ConfigParam again (after a load brought new synced config rows).</summary>
        public static void ResetAppStyleConfig()
        {
            AppStyleConfig = ConfigParam.AppStyleConfig;
        }

        /// <summary>The configured theme name is this one (case ignored).</summary>
        private static bool IsTheme(string name)
        {
            return string.Equals(AppStyleConfig?.Theme?.Trim(), name, StringComparison.OrdinalIgnoreCase);
        }
    }
}
